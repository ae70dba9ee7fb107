using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// What a shop does with an item for the screen it serves: puts it on and takes it off, buys it,
/// unlocks it. The items tried on go to the server, which keeps them between scenes. A change asks
/// the screen to reopen its tab when it lists the tried items, else to update.
/// </summary>
public class BaseShopOperations : IGetRequestAnswer
{
	protected readonly Player mPlayer;
	protected readonly BotDrawerData mUserItems;
	private readonly Func<bool> mIsTryedTab;
	private readonly Action mReopenTab;
	private List<Item> mBuying = new List<Item>();

	public event Action OnNeedUpdate;
	public event Action<Item> OnItemTry;

	public BaseShopOperations(Player a_player, BotDrawerData a_userItems, Func<bool> a_isTryedTab, Action a_reopenTab)
	{
		mPlayer = a_player;
		mUserItems = a_userItems;
		mIsTryedTab = a_isTryedTab;
		mReopenTab = a_reopenTab;
	}

	/// <summary>
	/// The shops' answers bring the player as the server has them now, and the tried items; the
	/// setsTry answer the show-room sets tried on.
	/// </summary>
	public static void SetAnswerHandlers(RequestBehaviour a_requests)
	{
		foreach (RequestBehaviour.Requests request in new[] { RequestBehaviour.Requests.itemsTry, RequestBehaviour.Requests.itemsBuy, RequestBehaviour.Requests.itemUnlock, RequestBehaviour.Requests.shopBuy })
		{
			a_requests.SetHandler(request, ParseShopAnswer);
		}
		a_requests.SetHandler(RequestBehaviour.Requests.setsTry, a => Singleton<User>.instance.itemsTry.ParseTrySets(a["body"]));
	}

	private static void ParseShopAnswer(JSONNode a_answer)
	{
		JSONNode body = a_answer["body"];
		User user = Singleton<User>.instance;
		user.playerData.Parse(body["user"]);
		user.ParseShopState(body["user"]);
		user.ParseResources(body["user"]);
		user.itemsTry.ParseTryedItems(body["tryedItems"]);
	}

	/// <summary>
	/// A tap puts the item on, or takes it off when it is on.
	/// </summary>
	public virtual void OnSlotClick(Slots.IShopSlotContent a_slot)
	{
		Item item = a_slot.GetItem();
		if (mUserItems.IsOn(item))
		{
			TakeOff(item);
		}
		else
		{
			ItemTry(item);
		}
	}

	/// <summary>
	/// The slot's button opens the unlock window for an item above the player's level, else buys
	/// the item if the player lacks it.
	/// </summary>
	public void OnSlotButtonClick(Slots.IShopSlotContent a_slot)
	{
		Item item = a_slot.GetItem();
		if (Singleton<User>.instance.IsItemLocked(item))
		{
			winSystem.WinHelper.ShowUnlockWindow(item);
		}
		else if (!mUserItems.HasItem(item))
		{
			Buy(new List<Item> { item });
		}
	}

	public void OnSlotCloseClick(Slots.IShopSlotContent a_slot)
	{
		TakeOff(a_slot.GetItem());
	}

	public void ItemTry(Item a_item)
	{
		mUserItems.TryItem(a_item);
		SaveTryed();
		SaveCalls.Call(OnItemTry, a_item);
		Changed();
	}

	public void ClearItems()
	{
		mUserItems.ClearTryed();
		SaveTryed();
		Changed();
	}

	/// <summary>
	/// Buys the tried items the player lacks (the free ones too if a_addFreeItems). False when
	/// there are none or the money lacks (the not-enough-money window then opens).
	/// </summary>
	public bool BuyAllItems(bool a_addFreeItems)
	{
		return Buy(mUserItems.GetAllItemsToBuy(a_addFreeItems));
	}

	/// <summary>
	/// Opens an item above the player's level for its unlock price in gold.
	/// </summary>
	public void UnlockItem(Transform a_button, Item a_item)
	{
		RequestFormat request = new RequestFormat(RequestBehaviour.Requests.itemUnlock, new object[] { a_item.id });
		if (Singleton<User>.instance.CheckMoney(a_item.unlockPrice, 0, request, false))
		{
			RequestBehaviour.instance.SendSeveral(this, request);
		}
	}

	/// <summary>
	/// Sends the items tried on to the server.
	/// </summary>
	protected virtual void SaveTryed()
	{
		RequestBehaviour.instance.Send(RequestBehaviour.Requests.itemsTry, null, mUserItems.GetTryedItems().ConvertAll(i => i.id));
	}

	/// <summary>
	/// Dresses the player in the items on show.
	/// </summary>
	protected void DressPlayer()
	{
		mPlayer.SetEquipedItems(mUserItems.GetDisplayedItems().ConvertAll(i => i.id).ToArray());
	}

	private void TakeOff(Item a_item)
	{
		mUserItems.UntryItem(a_item);
		SaveTryed();
		Changed();
	}

	/// <summary>
	/// The player then wears the items on show that they will own.
	/// </summary>
	private bool Buy(List<Item> a_items)
	{
		if (a_items.Count == 0)
		{
			return false;
		}
		int gold = 0;
		int silver = 0;
		a_items.ForEach(i => { gold += i.goldPrice; silver += i.silverPrice; });
		List<Item> wear = mUserItems.GetDisplayedItems().FindAll(i => mUserItems.HasItem(i) || a_items.Contains(i));
		RequestFormat request = new RequestFormat(RequestBehaviour.Requests.itemsBuy, new object[] { "buy", a_items.ConvertAll(i => i.id), "wear", wear.ConvertAll(i => i.id) });
		if (!Singleton<User>.instance.CheckMoney(gold, silver, request, false))
		{
			return false;
		}
		mBuying = a_items;
		RequestBehaviour.instance.SendSeveral(this, request);
		return true;
	}

	private void Changed()
	{
		SaveCalls.Call(mIsTryedTab() ? mReopenTab : OnNeedUpdate);
	}

	/// <summary>
	/// The items bought are worn now, no more tried.
	/// </summary>
	void IGetRequestAnswer.HandleAnswer(RequestBehaviour.Requests[] a_requests, int a_errorCode)
	{
		if (a_errorCode == 0 && a_requests[0] == RequestBehaviour.Requests.itemsBuy)
		{
			mBuying.ForEach(mUserItems.UntryItem);
		}
		Changed();
	}

	bool IGetRequestAnswer.isDestroyable
	{
		get { return true; }
	}
}

/// <summary>
/// The clothes shop of the character's creation: the items are free and dress the new player at
/// once; nothing goes to the server.
/// </summary>
public class ClothShopTutOperations : BaseShopOperations
{
	public ClothShopTutOperations(Player a_player, BotDrawerData a_userItems, Func<bool> a_isTryedTab, Action a_reopenTab) : base(a_player, a_userItems, a_isTryedTab, a_reopenTab)
	{
	}

	protected override void SaveTryed()
	{
		DressPlayer();
	}
}

/// <summary>
/// The beauty salon: a body part is changed, never taken off, so a tap on the one of its group on
/// show does nothing.
/// </summary>
public class OrganShopOperations : BaseShopOperations
{
	private readonly Func<string, List<Item>> mGetItemsInGroup;
	private readonly Func<List<Item>> mGetDisplayedItems;

	public OrganShopOperations(Player a_player, BotDrawerData a_userItems, Func<bool> a_isTryedTab, Action a_reopenTab, Func<string, List<Item>> a_getItemsInGroup, Func<List<Item>> a_getDisplayedItems) : base(a_player, a_userItems, a_isTryedTab, a_reopenTab)
	{
		mGetItemsInGroup = a_getItemsInGroup;
		mGetDisplayedItems = a_getDisplayedItems;
	}

	public override void OnSlotClick(Slots.IShopSlotContent a_slot)
	{
		Item item = a_slot.GetItem();
		if (mGetDisplayedItems().Find(mGetItemsInGroup(item.group).Contains) != item)
		{
			ItemTry(item);
		}
	}
}

/// <summary>
/// The beauty salon of the character's creation: free, and dresses the new player at once.
/// </summary>
public class OrganShopTutOperations : OrganShopOperations
{
	public OrganShopTutOperations(Player a_player, BotDrawerData a_userItems, Func<bool> a_isTryedTab, Action a_reopenTab, Func<string, List<Item>> a_getItemsInGroup, Func<List<Item>> a_getDisplayedItems) : base(a_player, a_userItems, a_isTryedTab, a_reopenTab, a_getItemsInGroup, a_getDisplayedItems)
	{
	}

	protected override void SaveTryed()
	{
		DressPlayer();
	}
}
