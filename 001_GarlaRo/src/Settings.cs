using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's settings: the ones the server sends with the player's data, and the device's own.
/// </summary>
public static class Settings
{
	/// <summary>
	/// A shop's unlock price and its door pictures, [0] for a male player and [1] for a female.
	/// </summary>
	public struct ShopInfo_t
	{
		public int price;
		public string[] img;
	}

	public static bool animationsEnabled = true;

	/// <summary>
	/// Where the city's camera was left, to open the city there again; null until then.
	/// </summary>
	public static Vector3? CityCameraPosition { get; set; }

	public static int houseShopUnlockLevel { get; private set; }

	public static ShopInfo_t[] shopsInfo { get; private set; }

	/// <summary>
	/// The level each shop opens at, by shop id (0 the beauty salon, clothes shops from 1).
	/// </summary>
	public static int[] shopsOpenLevels { get; private set; }

	/// <summary>
	/// The clothes shop entered last, where the shops hall's bucket leads.
	/// </summary>
	public static int sLastVisitedShop = 1;

	/// <summary>
	/// The exp each level starts at: levels[0] for level 1, levels[level] where the next begins.
	/// </summary>
	public static int[] levels { get; private set; }

	static Settings()
	{
		shopsInfo = new ShopInfo_t[0];
		shopsOpenLevels = new int[0];
		levels = new int[0];
	}

	/// <summary>
	/// Reads houseShopUnlockLevel, levels (the exp of each) and shops by id: [{price, level (it
	/// opens at), img: [male, female]}].
	/// </summary>
	public static void Parse(JSONNode a_json)
	{
		houseShopUnlockLevel = a_json["houseShopUnlockLevel"].AsInt;
		JSONNode levelsExp = a_json["levels"];
		levels = new int[levelsExp.Count];
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i] = levelsExp[i].AsInt;
		}
		JSONNode shops = a_json["shops"];
		shopsInfo = new ShopInfo_t[shops.Count];
		shopsOpenLevels = new int[shops.Count];
		for (int i = 0; i < shops.Count; i++)
		{
			shopsInfo[i].price = shops[i]["price"].AsInt;
			shopsInfo[i].img = new string[] { shops[i]["img"][0], shops[i]["img"][1] };
			shopsOpenLevels[i] = shops[i]["level"].AsInt;
		}
	}

	/// <summary>
	/// The first shop that opens at the level; -1 if none does.
	/// </summary>
	public static int GetShopIdByLevel(int a_level)
	{
		return System.Array.IndexOf(shopsOpenLevels, a_level);
	}

	/// <summary>
	/// The first object of that name below the parent, searched depth first; null if none.
	/// </summary>
	public static GameObject FindChildInObject(GameObject a_parent, string a_name)
	{
		foreach (Transform child in a_parent.transform)
		{
			if (child.name == a_name)
			{
				return child.gameObject;
			}
			GameObject found = FindChildInObject(child.gameObject, a_name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
