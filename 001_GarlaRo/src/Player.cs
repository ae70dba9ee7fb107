using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A player as the server describes them: the user, a friend, a bot or a ranked player, with
/// the achievements and house that go with them.
/// </summary>
public class Player
{
	private const string SEX_MALE = "m";

	public string id { get; private set; }
	public int systemId { get; private set; }
	public string socialId { get; private set; }
	public string name { get; private set; }
	public string photoUrl { get; private set; }
	public bool sex { get; private set; }
	public int level { get; private set; }
	public int[] equipedItemsIds { get; private set; }
	public int[] inventoryItemsIds { get; private set; }
	public int basicK { get; private set; }
	public int basicI { get; private set; }
	public int basicC { get; private set; }
	public int design { get; private set; }
	public AchievementsProgress achievements { get; private set; }
	public PlayerHouse playerHouse { get; private set; }

	public Player()
	{
		equipedItemsIds = new int[0];
		inventoryItemsIds = new int[0];
		achievements = new AchievementsProgress();
		playerHouse = new PlayerHouse();
	}

	public void SetID(string a_id)
	{
		id = a_id;
	}

	/// <summary>
	/// What the social profile tells of a player that the server does not know yet.
	/// </summary>
	public void SetSocialData(string a_socialId, string a_name, string a_photoUrl, bool a_sex)
	{
		socialId = a_socialId;
		name = a_name;
		photoUrl = a_photoUrl;
		sex = a_sex;
	}

	/// <summary>
	/// A copy to change the look of, the player staying as it is.
	/// </summary>
	public Player Clone()
	{
		return (Player)MemberwiseClone();
	}

	/// <summary>
	/// Reads id, system_id, social_id, social_name, image_url, sex ("m" is male), level, appearance
	/// (the equipped item ids), inventory, skills (basic K, I, C) and design (the house design);
	/// achievements and rooms when the answer has them.
	/// </summary>
	public void Parse(JSONNode a_json)
	{
		id = a_json["id"];
		systemId = a_json["system_id"].AsInt;
		socialId = a_json["social_id"];
		name = a_json["social_name"];
		photoUrl = a_json["image_url"];
		sex = a_json["sex"].Value == SEX_MALE;
		level = a_json["level"].AsInt;
		equipedItemsIds = ParseIds(a_json["appearance"]);
		inventoryItemsIds = ParseIds(a_json["inventory"]);
		JSONNode skills = a_json["skills"];
		basicK = skills[0].AsInt;
		basicI = skills[1].AsInt;
		basicC = skills[2].AsInt;
		design = a_json["design"].AsInt;
		if (JsonUtils.HasKey(a_json, "achievements"))
		{
			achievements.Parse(a_json["achievements"]);
		}
		if (JsonUtils.HasKey(a_json, "rooms"))
		{
			playerHouse.ParseRoomState(a_json["rooms"]);
		}
	}

	/// <summary>
	/// The basic skill of index 0 to 2: K, I, C.
	/// </summary>
	public int GetBasikSkill(int a_index)
	{
		return new[] { basicK, basicI, basicC }[a_index];
	}

	private static int[] ParseIds(JSONNode a_ids)
	{
		int[] ids = new int[a_ids.Count];
		for (int i = 0; i < ids.Length; i++)
		{
			ids[i] = a_ids[i].AsInt;
		}
		return ids;
	}

	/// <summary>
	/// The equipped items that the catalogue holds as clothes, in equipping order.
	/// </summary>
	public List<Item> GetEquipedClothes()
	{
		return GetEquiped(Shop.Instance.GetClothById);
	}

	public List<Item> GetEquipedOrgans()
	{
		return GetEquiped(Shop.Instance.GetOrganById);
	}

	/// <summary>
	/// Dresses the player in the items of the ids, in that order.
	/// </summary>
	public void SetEquipedItems(int[] a_ids)
	{
		equipedItemsIds = a_ids;
	}

	public bool Equiped(int a_itemId)
	{
		return Array.IndexOf(equipedItemsIds, a_itemId) >= 0;
	}

	/// <summary>
	/// Whether the player owns the item: worn or in the inventory.
	/// </summary>
	public bool HasItem(int a_itemId)
	{
		return Equiped(a_itemId) || Array.IndexOf(inventoryItemsIds, a_itemId) >= 0;
	}

	private List<Item> GetEquiped(Func<int, Item> a_find)
	{
		List<Item> items = new List<Item>();
		foreach (int itemId in equipedItemsIds)
		{
			Item item = a_find(itemId);
			if (item != null)
			{
				items.Add(item);
			}
		}
		return items;
	}
}
