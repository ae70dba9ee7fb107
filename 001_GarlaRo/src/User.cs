using System.Collections.Generic;
using SimpleJSON;
using ActionEventNS;
using ItemsTrySystem;

/// <summary>
/// The logged-in player: their character, resources and friends, their news and promotions,
/// and the items they tried on.
/// </summary>
public class User : Singleton<User>, IDataContainer
{
	/// <summary>
	/// A set's buff that trying an item on gave.
	/// </summary>
	public struct setBuff_t
	{
		public int setId;
		public int bonus;
	}

	/// <summary>
	/// A buff working on the player: how many of it are stacked, until its time is up.
	/// </summary>
	public class Buff
	{
		public readonly int id;
		public readonly int ammo;
		private readonly Utils.TimeMark mEnd;

		public Buff(int a_id, int a_ammo, int a_secondsLeft)
		{
			id = a_id;
			ammo = a_ammo;
			mEnd = new Utils.TimeMark(a_secondsLeft);
		}

		public bool isActive
		{
			get { return mEnd.GetTimeToFinishAsInt() > 0; }
		}
	}

	/// <summary>
	/// The consumables the player owns: count by item id.
	/// </summary>
	private readonly Dictionary<int, int> mStorage = new Dictionary<int, int>();

	/// <summary>
	/// The shops the player bought before their level, and the items unlocked before theirs.
	/// </summary>
	private readonly List<int> mBoughtShops = new List<int>();
	private readonly List<int> mUnlockedItems = new List<int>();

	public User()
	{
		playerData = new Player();
		friends = new List<Player>();
		news = new UserNews();
		actionEvents = new UserActionEvent();
		itemsTry = new ItemsTryFasade();
		newItemsInfo = new UserNewItemsInfo();
		dropItemsData = new DropItems.DIRealServerData();
		buffManager = new BuffManager();
	}

	/// <summary>
	/// Raised when an answer has brought the resources.
	/// </summary>
	public event System.Action OnResourcesChange;

	public Player playerData { get; private set; }
	public bool isTester { get; set; }
	public bool showUpdate { get; set; }
	public int gold { get; private set; }
	public int coin { get; private set; }
	public int tickets { get; private set; }
	public int exp { get; private set; }
	public int energy { get; private set; }
	public int maxEnergy { get; private set; }
	public BuffManager buffManager { get; private set; }
	public float craftCoef { get; private set; }
	public UserNewItemsInfo newItemsInfo { get; private set; }
	public List<Player> friends { get; private set; }
	public UserNews news { get; private set; }
	public UserActionEvent actionEvents { get; private set; }
	public ItemsTryFasade itemsTry { get; private set; }
	public DropItems.DIRealServerData dropItemsData { get; private set; }

	public TryedItems tryedItems
	{
		get { return itemsTry.tryedItems; }
	}

	/// <summary>
	/// A user who has no character yet wears nothing.
	/// </summary>
	public bool isNewUser
	{
		get { return playerData.equipedItemsIds.Length == 0; }
	}

	/// <summary>
	/// Reads moneyReal (gold), moneyGame (silver coins), tickets and exp, and craftCoef (the house
	/// design's craft price factor) when the answer has it.
	/// </summary>
	public void ParseResources(JSONNode a_json)
	{
		gold = a_json["moneyReal"].AsInt;
		coin = a_json["moneyGame"].AsInt;
		tickets = a_json["tickets"].AsInt;
		exp = a_json["exp"].AsInt;
		if (JsonUtils.HasKey(a_json, "craftCoef"))
		{
			craftCoef = a_json["craftCoef"].AsFloat;
		}
		SaveCalls.Call(OnResourcesChange);
	}

	/// <summary>
	/// Whether the player has the gold and the silver. If not, unless a_silent, the NotEnoughMoney
	/// window offers the missing amount (gold first) with the request to send once it is paid.
	/// </summary>
	public bool CheckMoney(int a_gold, int a_silver, RequestFormat a_request, bool a_silent)
	{
		bool lacksGold = gold < a_gold;
		if (!lacksGold && coin >= a_silver)
		{
			return true;
		}
		if (!a_silent)
		{
			winSystem.WinHelper.NotEnoughMoney(lacksGold ? a_gold - gold : a_silver - coin, lacksGold, a_request);
		}
		return false;
	}

	/// <summary>
	/// Reads energy, maxEnergy, storage ({"id": count}) and buffs (the working ones: id, ammo,
	/// endIn seconds).
	/// </summary>
	public void ParseStorage(JSONNode a_json)
	{
		energy = a_json["energy"].AsInt;
		maxEnergy = a_json["maxEnergy"].AsInt;
		mStorage.Clear();
		JSONClass storage = a_json["storage"] as JSONClass;
		if (storage != null)
		{
			foreach (KeyValuePair<string, JSONNode> slot in storage)
			{
				mStorage[int.Parse(slot.Key)] = slot.Value.AsInt;
			}
		}
		buffManager.Parse(a_json["buffs"]);
	}

	/// <summary>
	/// The owned consumables of the type with their counts, in no order.
	/// </summary>
	public List<KeyValuePair<Consumable, int>> GetItemsFromStorageByType(Item.E_ItemType a_type)
	{
		List<KeyValuePair<Consumable, int>> items = new List<KeyValuePair<Consumable, int>>();
		foreach (KeyValuePair<int, int> slot in mStorage)
		{
			Consumable item = Shop.Instance.GetConsumableById(slot.Key);
			if (item != null && item.type == a_type && slot.Value > 0)
			{
				items.Add(new KeyValuePair<Consumable, int>(item, slot.Value));
			}
		}
		return items;
	}

	public int GetStorageItemAmmoByItem(Item a_item)
	{
		int count;
		mStorage.TryGetValue(a_item.id, out count);
		return count;
	}

	/// <summary>
	/// Whether the player has the item's gold and silver price; if not, the not-enough-money
	/// window offers the missing amount (gold first), with a_request as the purchase to send.
	/// </summary>
	public bool IsCanBuy(Consumable a_item, RequestFormat a_request)
	{
		if (gold < a_item.goldPrice)
		{
			winSystem.WinHelper.NotEnoughMoney(a_item.goldPrice - gold, true, a_request);
			return false;
		}
		if (coin < a_item.silverPrice)
		{
			winSystem.WinHelper.NotEnoughMoney(a_item.silverPrice - coin, false, a_request);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Replaces the friends with the players of the array.
	/// </summary>
	public void ParseFriends(JSONNode a_json)
	{
		friends.Clear();
		for (int i = 0; i < a_json.Count; i++)
		{
			Player friend = new Player();
			friend.Parse(a_json[i]);
			friends.Add(friend);
		}
	}

	/// <summary>
	/// Reads shops (the ids of the shops bought) and unlocked (the ids of the items unlocked).
	/// </summary>
	public void ParseShopState(JSONNode a_json)
	{
		mBoughtShops.Clear();
		mUnlockedItems.Clear();
		foreach (JSONNode id in a_json["shops"].Childs)
		{
			mBoughtShops.Add(id.AsInt);
		}
		foreach (JSONNode id in a_json["unlocked"].Childs)
		{
			mUnlockedItems.Add(id.AsInt);
		}
	}

	public bool IsShopBought(int a_shopId)
	{
		return mBoughtShops.Contains(a_shopId);
	}

	/// <summary>
	/// A shop is open once the player reaches its level, or bought it.
	/// </summary>
	public bool IsShopOpened(int a_shopId)
	{
		int[] levels = Settings.shopsOpenLevels;
		return IsShopBought(a_shopId) || a_shopId >= 0 && a_shopId < levels.Length && playerData.level >= levels[a_shopId];
	}

	/// <summary>
	/// An item above the player's level is locked until it is unlocked for gold.
	/// </summary>
	public bool IsItemLocked(Item a_item)
	{
		return a_item.level > playerData.level && !mUnlockedItems.Contains(a_item.id);
	}

	public void ClearTriedItems()
	{
		itemsTry.ClearTriedItems();
	}

	/// <summary>
	/// Null when no friend has that social id.
	/// </summary>
	public Player GetFriendBySocialID(string a_socialId)
	{
		return friends.Find(f => f.socialId == a_socialId);
	}

	public void Reset()
	{
		playerData = new Player();
		isTester = false;
		showUpdate = false;
		gold = 0;
		coin = 0;
		tickets = 0;
		exp = 0;
		craftCoef = 0f;
		energy = 0;
		maxEnergy = 0;
		mStorage.Clear();
		mBoughtShops.Clear();
		mUnlockedItems.Clear();
		buffManager.Reset();
		friends.Clear();
		news.Reset();
		actionEvents.Reset();
		itemsTry.Reset();
		newItemsInfo.Reset();
		dropItemsData = new DropItems.DIRealServerData();
	}
}
