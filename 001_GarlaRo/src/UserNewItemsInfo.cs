using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// What is new to the player: the jobs and shop items of the levels reached since the last time
/// the game looked, each until it is viewed. Kept in PlayerPrefs per user.
/// </summary>
public class UserNewItemsInfo
{
	public enum E_Type
	{
		Work,
		Cloth,
		Organ,
		Buff,
		Energetic,
		SuperAction,
		Raw
	}

	private const string KEY = "newItems_";
	private static readonly Item.E_ItemType[] CONSUMABLE_TYPES = { Item.E_ItemType.EIT_BUFFS, Item.E_ItemType.EIT_ENERGETICS, Item.E_ItemType.EIT_SUPER_ACTIONS, Item.E_ItemType.EIT_RAW };

	public event Action OnNewItemsViewed;
	public event Action OnReceiveNewLevel;

	/// <summary>
	/// The new items' levels by type and id.
	/// </summary>
	private readonly Dictionary<E_Type, Dictionary<int, int>> mItems = new Dictionary<E_Type, Dictionary<int, int>>();
	private string mUserId;
	private int mLevel;

	public bool IsNew(E_Type a_type, int a_id)
	{
		return Items(a_type).ContainsKey(a_id);
	}

	public int GetItemsCount(E_Type a_type)
	{
		return Items(a_type).Count;
	}

	public int GetItemsCount(E_Type a_type, int a_level)
	{
		int count = 0;
		foreach (int level in Items(a_type).Values)
		{
			if (level == a_level)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The item has been viewed.
	/// </summary>
	public void RemoveItem(E_Type a_type, int a_id)
	{
		if (Items(a_type).Remove(a_id))
		{
			Save();
			SaveCalls.Call(OnNewItemsViewed);
		}
	}

	public E_Type ItemTypeToNewItemType(Item.E_ItemType a_type)
	{
		switch (a_type)
		{
			case Item.E_ItemType.EIT_HAIR:
			case Item.E_ItemType.EIT_EYES:
			case Item.E_ItemType.EIT_LIPS:
				return E_Type.Organ;
			case Item.E_ItemType.EIT_BUFFS:
				return E_Type.Buff;
			case Item.E_ItemType.EIT_ENERGETICS:
				return E_Type.Energetic;
			case Item.E_ItemType.EIT_SUPER_ACTIONS:
				return E_Type.SuperAction;
			case Item.E_ItemType.EIT_RAW:
				return E_Type.Raw;
			default:
				return E_Type.Cloth;
		}
	}

	/// <summary>
	/// Forgets the loaded user; what is kept stays.
	/// </summary>
	public void Reset()
	{
		mUserId = null;
		mItems.Clear();
	}

	/// <summary>
	/// The player's items of a type, once the levels the player reached since the last look are
	/// taken in: then the jobs and items of those levels are new and OnReceiveNewLevel is raised.
	/// A user seen for the first time has nothing new.
	/// </summary>
	private Dictionary<int, int> Items(E_Type a_type)
	{
		Player player = Singleton<User>.instance.playerData;
		if (player.id != mUserId)
		{
			Load(player.id, player.level);
		}
		if (player.level > mLevel)
		{
			foreach (Office.job_t job in Singleton<Office>.instance.GetJobs())
			{
				AddIfReached(E_Type.Work, job.id, job.level, player.level);
			}
			List<Item> items = Shop.Instance.IterateAllCloth();
			items.AddRange(Shop.Instance.IterateAllOrgans());
			foreach (Item.E_ItemType type in CONSUMABLE_TYPES)
			{
				items.AddRange(Shop.Instance.GetConsumableByType(type).ConvertAll(c => (Item)c));
			}
			foreach (Item item in items)
			{
				AddIfReached(ItemTypeToNewItemType(item.type), item.id, item.level, player.level);
			}
			mLevel = player.level;
			Save();
			SaveCalls.Call(OnReceiveNewLevel);
		}
		Dictionary<int, int> ids;
		return mItems.TryGetValue(a_type, out ids) ? ids : new Dictionary<int, int>();
	}

	private void AddIfReached(E_Type a_type, int a_id, int a_level, int a_playerLevel)
	{
		if (a_level > mLevel && a_level <= a_playerLevel)
		{
			Add(a_type, a_id, a_level);
		}
	}

	private void Add(E_Type a_type, int a_id, int a_level)
	{
		if (!mItems.ContainsKey(a_type))
		{
			mItems[a_type] = new Dictionary<int, int>();
		}
		mItems[a_type][a_id] = a_level;
	}

	/// <summary>
	/// Kept as "level;type,id,itemLevel;…".
	/// </summary>
	private void Load(string a_userId, int a_level)
	{
		mUserId = a_userId;
		mItems.Clear();
		string[] parts = PlayerPrefs.GetString(KEY + a_userId, a_level.ToString()).Split(';');
		mLevel = int.Parse(parts[0]);
		for (int i = 1; i < parts.Length; i++)
		{
			string[] item = parts[i].Split(',');
			Add((E_Type)int.Parse(item[0]), int.Parse(item[1]), int.Parse(item[2]));
		}
	}

	private void Save()
	{
		StringBuilder data = new StringBuilder().Append(mLevel);
		foreach (KeyValuePair<E_Type, Dictionary<int, int>> type in mItems)
		{
			foreach (KeyValuePair<int, int> item in type.Value)
			{
				data.Append(';').Append((int)type.Key).Append(',').Append(item.Key).Append(',').Append(item.Value);
			}
		}
		PlayerPrefs.SetString(KEY + mUserId, data.ToString());
		PlayerPrefs.Save();
	}
}
