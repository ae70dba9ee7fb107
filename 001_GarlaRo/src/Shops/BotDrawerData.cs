using System.Collections.Generic;

/// <summary>
/// The look a shop draws the player in: the player's own items, with the items tried on in the
/// shop over them. A tried item covers the items it conflicts with (ItemCrossTypes).
/// </summary>
public class BotDrawerData
{
	private readonly Player mPlayer;
	private readonly List<Item> mTryed = new List<Item>();

	public BotDrawerData(Player a_player)
	{
		mPlayer = a_player;
	}

	/// <summary>
	/// Takes off the tried items it conflicts with. An item the catalogue lacks (null) is not tried.
	/// </summary>
	public void TryItem(Item a_item)
	{
		if (a_item == null)
		{
			return;
		}
		mTryed.RemoveAll(i => Conflict(i, a_item));
		mTryed.Add(a_item);
	}

	public void UntryItem(Item a_item)
	{
		mTryed.Remove(a_item);
	}

	public void ClearTryed()
	{
		mTryed.Clear();
	}

	public List<Item> GetTryedItems()
	{
		return new List<Item>(mTryed);
	}

	public bool IsOn(Item a_item)
	{
		return mTryed.Contains(a_item);
	}

	public bool HasItem(Item a_item)
	{
		return mPlayer.HasItem(a_item.id);
	}

	public bool IsEquiped(Item a_item)
	{
		return mPlayer.Equiped(a_item.id);
	}

	public bool IsDisplayed(Item a_item)
	{
		return GetDisplayedItems().Contains(a_item);
	}

	/// <summary>
	/// The worn items that no tried item covers, then the tried ones.
	/// </summary>
	public List<Item> GetDisplayedItems()
	{
		List<Item> items = mPlayer.GetEquipedClothes();
		items.AddRange(mPlayer.GetEquipedOrgans());
		items.RemoveAll(i => mTryed.Exists(t => Conflict(t, i)));
		items.AddRange(mTryed);
		return items;
	}

	/// <summary>
	/// The tried items the player lacks and may buy (none locked above the level); the free ones
	/// only if a_addFreeItems.
	/// </summary>
	public List<Item> GetAllItemsToBuy(bool a_addFreeItems)
	{
		return mTryed.FindAll(i => !HasItem(i) && !Singleton<User>.instance.IsItemLocked(i) && (a_addFreeItems || i.silverPrice + i.goldPrice > 0));
	}

	/// <summary>
	/// The player as drawn: wearing the items on show.
	/// </summary>
	public Player GetBot()
	{
		Player bot = new Player();
		bot.SetEquipedItems(GetDisplayedItems().ConvertAll(i => i.id).ToArray());
		return bot;
	}

	private static bool Conflict(Item a_one, Item a_two)
	{
		ItemCrossTypes crossTypes = Singleton<ItemCrossTypes>.instance;
		return crossTypes.HasConflicts(a_one.type, a_two.type) || crossTypes.HasConflicts(a_two.type, a_one.type);
	}
}
