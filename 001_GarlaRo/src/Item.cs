using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// A thing of the shop's catalogue (clothes, body parts, consumables), read from its catalogue
/// element.
/// </summary>
public class Item
{
	/// <summary>
	/// EIT_NONE (the default) stands for a type the game does not know.
	/// </summary>
	public enum E_ItemType
	{
		EIT_NONE,
		EIT_HAT,
		EIT_TOP,
		EIT_BOTTOM,
		EIT_DRESS,
		EIT_SHOES,
		EIT_HAIR,
		EIT_EYES,
		EIT_LIPS,
		EIT_BUFFS,
		EIT_ENERGETICS,
		EIT_SUPER_ACTIONS,
		EIT_RAW,
		EIT_SKIN
	}

	public int id { get; private set; }
	public E_ItemType type { get; private set; }
	public ItemResourceData resourse { get; private set; }
	public string name { get; private set; }
	public int level { get; private set; }
	public int silverPrice { get; private set; }
	public int goldPrice { get; private set; }
	public string label { get; private set; }
	public string description { get; private set; }

	/// <summary>
	/// False for an item the shop does not offer (visible="0").
	/// </summary>
	public bool visible { get; private set; }

	/// <summary>
	/// True for a man's item (sex="m").
	/// </summary>
	public bool sex { get; private set; }

	/// <summary>
	/// The show-room set the item belongs to; 0 for none.
	/// </summary>
	public int setId { get; private set; }

	/// <summary>
	/// The shop's tab that lists the item ("tops", "hair").
	/// </summary>
	public string group { get; private set; }

	/// <summary>
	/// The gold that opens the item to a player below its level.
	/// </summary>
	public int unlockPrice { get; private set; }

	private int mShopId;

	/// <summary>
	/// Whether the shop that sells the item is open to the player.
	/// </summary>
	public bool isUnlockedInShop
	{
		get { return Singleton<User>.instance.IsShopOpened(mShopId); }
	}

	/// <summary>
	/// The six stats as shown ("10", "15%"), "0" where the item gives none.
	/// </summary>
	public string[] stats { get; private set; }
	public int[] colorIds { get; private set; }
	public int[] styleIds { get; private set; }

	private const int STATS_COUNT = 6;

	/// <summary>
	/// The server's and catalogue's type names: "dress" gives EIT_DRESS, an unknown name EIT_NONE.
	/// </summary>
	public static E_ItemType ParseType(string a_name)
	{
		E_ItemType type;
		if (string.IsNullOrEmpty(a_name) || !Enum.TryParse("EIT_" + a_name, true, out type))
		{
			return E_ItemType.EIT_NONE;
		}
		return type;
	}

	/// <summary>
	/// Reads the attributes id, type, name, level, silver and gold (prices), label, description,
	/// visible, sex, set, group, shop, unlock (its gold price before its level), icon, stats (comma-separated), colors and styles (ids) and the art parts: &lt;part clip="…"
	/// iconClip="…" iconPos="x,y,slot" iconScale="x,y,z" iconRotation="…"/&gt; children.
	/// </summary>
	public virtual void Parse(XmlElement a_xml)
	{
		id = int.Parse(a_xml.GetAttribute("id"));
		type = ParseType(a_xml.GetAttribute("type"));
		name = a_xml.GetAttribute("name");
		level = IntAttribute(a_xml, "level");
		silverPrice = IntAttribute(a_xml, "silver");
		goldPrice = IntAttribute(a_xml, "gold");
		label = a_xml.GetAttribute("label");
		description = a_xml.GetAttribute("description");
		visible = a_xml.GetAttribute("visible") != "0";
		sex = a_xml.GetAttribute("sex") == "m";
		setId = IntAttribute(a_xml, "set");
		group = a_xml.GetAttribute("group");
		mShopId = IntAttribute(a_xml, "shop");
		unlockPrice = IntAttribute(a_xml, "unlock");
		string[] given = a_xml.GetAttribute("stats").Split(',');
		stats = new string[STATS_COUNT];
		for (int i = 0; i < STATS_COUNT; i++)
		{
			stats[i] = i < given.Length && given[i] != string.Empty ? given[i] : "0";
		}
		colorIds = Array.ConvertAll(Split(a_xml.GetAttribute("colors")), int.Parse);
		styleIds = Array.ConvertAll(Split(a_xml.GetAttribute("styles")), int.Parse);
		List<ItemResourceData.Part> parts = new List<ItemResourceData.Part>();
		foreach (XmlElement part in a_xml.GetElementsByTagName("part"))
		{
			float rotation;
			float.TryParse(part.GetAttribute("iconRotation"), NumberStyles.Float, CultureInfo.InvariantCulture, out rotation);
			parts.Add(new ItemResourceData.Part(part.GetAttribute("clip"), part.GetAttribute("iconClip"), ParseFloats(part.GetAttribute("iconPos")), ParseFloats(part.GetAttribute("iconScale")), rotation));
		}
		ParseResources(new ItemResourceData(a_xml.GetAttribute("icon"), parts.Count > 0 ? parts.ToArray() : null));
	}

	/// <summary>
	/// The shop that sells the item: 0, the beauty salon, for body parts; clothes shops from 1.
	/// </summary>
	public int GetShopId()
	{
		return mShopId;
	}

	/// <summary>
	/// Takes the item's art as given (the items editor builds it by hand).
	/// </summary>
	public void ParseResources(ItemResourceData a_data)
	{
		resourse = a_data;
	}

	/// <summary>
	/// 0 when the attribute is missing.
	/// </summary>
	private static int IntAttribute(XmlElement a_xml, string a_name)
	{
		string value = a_xml.GetAttribute(a_name);
		return value.Length > 0 ? int.Parse(value) : 0;
	}

	private static string[] Split(string a_list)
	{
		return a_list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}

	private static float[] ParseFloats(string a_list)
	{
		return Array.ConvertAll(Split(a_list), s => float.Parse(s, CultureInfo.InvariantCulture));
	}
}

/// <summary>
/// An item's art: one icon clip, or parts (null when none), each a clip on the body and its place
/// in the item's icon.
/// </summary>
public class ItemResourceData
{
	public class Part
	{
		public readonly string clip;
		public readonly string iconClip;

		/// <summary>
		/// x, y and the z slot: later slots draw above earlier ones.
		/// </summary>
		public readonly float[] iconPos;
		public readonly float[] iconScale;
		public readonly float iconRotation;

		public Part(string a_clip, string a_iconClip, float[] a_iconPos, float[] a_iconScale, float a_iconRotation)
		{
			clip = a_clip;
			iconClip = a_iconClip;
			iconPos = a_iconPos;
			iconScale = a_iconScale;
			iconRotation = a_iconRotation;
		}
	}

	public readonly string icon;
	public readonly Part[] parts;

	public ItemResourceData(string a_icon, Part[] a_parts)
	{
		icon = a_icon;
		parts = a_parts;
	}

	public bool HasParts()
	{
		return parts != null && parts.Length > 0;
	}
}
