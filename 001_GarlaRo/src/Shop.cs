using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The shop's catalogue by id: clothes, body parts (organs) and consumables, as ShopXMLLoader reads
/// them.
/// </summary>
public class Shop
{
	private static readonly Shop sInstance = new Shop();

	private Dictionary<int, Item> mClothes = new Dictionary<int, Item>();
	private Dictionary<int, Item> mOrgans = new Dictionary<int, Item>();
	private Dictionary<int, Consumable> mConsumables = new Dictionary<int, Consumable>();
	private Dictionary<int, param_t> mColors = new Dictionary<int, param_t>();
	private Dictionary<int, param_t> mStyles = new Dictionary<int, param_t>();
	private Dictionary<int, param_t> mSets = new Dictionary<int, param_t>();

	/// <summary>
	/// A colour, style or set of items, with its icon clip ("" for none).
	/// </summary>
	public class param_t
	{
		public string icon = string.Empty;
	}

	public static Shop Instance
	{
		get { return sInstance; }
	}

	/// <summary>
	/// Replaces the catalogue with the document's &lt;cloth&gt;, &lt;organ&gt;, &lt;consumable&gt;
	/// and &lt;pack&gt; elements and the &lt;color&gt;, &lt;style&gt; and &lt;set&gt; params (id, icon).
	/// </summary>
	public void Parse(string a_xml)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(a_xml);
		mClothes.Clear();
		mOrgans.Clear();
		mConsumables.Clear();
		mColors.Clear();
		mStyles.Clear();
		mSets.Clear();
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement element = node as XmlElement;
			if (element == null)
			{
				continue;
			}
			switch (element.Name)
			{
				case "cloth":
					Add(mClothes, new Item(), element);
					break;
				case "organ":
					Add(mOrgans, new Item(), element);
					break;
				case "consumable":
				case "pack":
					Add(mConsumables, new PackItem(), element);
					break;
				case "color":
				case "style":
				case "set":
					Dictionary<int, param_t> paramsOfKind = element.Name == "color" ? mColors : element.Name == "style" ? mStyles : mSets;
					paramsOfKind[int.Parse(element.GetAttribute("id"))] = new param_t { icon = element.GetAttribute("icon") };
					break;
			}
		}
	}

	/// <summary>
	/// Null for an id that is not among the clothes.
	/// </summary>
	public Item GetClothById(int a_id)
	{
		return Find(mClothes, a_id);
	}

	public Item GetOrganById(int a_id)
	{
		return Find(mOrgans, a_id);
	}

	/// <summary>
	/// A cloth or an organ; null for another id.
	/// </summary>
	public Item GetItemById(int a_id)
	{
		return GetClothById(a_id) ?? GetOrganById(a_id);
	}

	/// <summary>
	/// Every consumable is held as a PackItem (isPack tells the packs); null for another id.
	/// </summary>
	public PackItem GetConsumableById(int a_id)
	{
		return Find(mConsumables, a_id) as PackItem;
	}

	public List<Item> IterateAllCloth()
	{
		return new List<Item>(mClothes.Values);
	}

	public List<Item> IterateAllOrgans()
	{
		return new List<Item>(mOrgans.Values);
	}

	public List<Item> GetAllCloth()
	{
		return IterateAllCloth();
	}

	/// <summary>
	/// The clothes and body parts of a shop's tab, in catalogue order.
	/// </summary>
	public List<Item> GetAllItemsByGroup(string a_group)
	{
		List<Item> items = IterateAllCloth();
		items.AddRange(mOrgans.Values);
		return items.FindAll(i => i.group == a_group);
	}

	public List<Consumable> GetConsumableByType(Item.E_ItemType a_type)
	{
		return new List<Consumable>(mConsumables.Values).FindAll(c => c.type == a_type);
	}

	/// <summary>
	/// An id the catalogue lacks gives a param with no icon.
	/// </summary>
	public param_t GetColorById(int a_id)
	{
		return FindParam(mColors, a_id);
	}

	public param_t GetStyleById(int a_id)
	{
		return FindParam(mStyles, a_id);
	}

	public param_t GetSetById(int a_id)
	{
		return FindParam(mSets, a_id);
	}

	private static param_t FindParam(Dictionary<int, param_t> a_params, int a_id)
	{
		param_t param;
		return a_params.TryGetValue(a_id, out param) ? param : new param_t();
	}

	private static void Add<T>(Dictionary<int, T> a_items, T a_item, XmlElement a_xml) where T : Item
	{
		a_item.Parse(a_xml);
		a_items[a_item.id] = a_item;
	}

	private static T Find<T>(Dictionary<int, T> a_items, int a_id) where T : Item
	{
		T item;
		a_items.TryGetValue(a_id, out item);
		return item;
	}
}
