using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a shop is opened with: the player, the icon of its slots, its tabs, the shop (0 the beauty
/// salon, clothes shops from 1) and the tab to open.
/// </summary>
public class InitData
{
	public readonly Player player;
	public readonly ItemIcon iconPrefab;
	public readonly TabsContent tabsContent;
	public readonly int shopId;
	public readonly int tabIndex;

	public InitData(Player a_player, ItemIcon a_iconPrefab, TabsContent a_tabsContent, int a_shopId, int a_tabIndex)
	{
		player = a_player;
		iconPrefab = a_iconPrefab;
		tabsContent = a_tabsContent;
		shopId = a_shopId;
		tabIndex = a_tabIndex;
	}
}

/// <summary>
/// A clothes shop or the beauty salon: its open tab's items, the player drawn in the items tried
/// on over their own (the user's tried items to start with), and what a tap on an item does
/// (mShopOperations, set by each kind of shop). OnNewTab asks the view for the tab's list again,
/// OnUpdate for the slots' and the character's state.
/// </summary>
public abstract class ShopPresenter : IShopPresenter
{
	public enum EState
	{
		Buy,
		Review,
		Tutorial,
		OrganShop,
		OrganShopTut
	}

	protected BaseShopOperations mShopOperations;
	protected readonly BotDrawerData mUserItems;

	public event Action OnUpdate;
	public event Action OnNewTab;

	protected ShopPresenter(InitData a_data)
	{
		player = a_data.player;
		iconPrefab = a_data.iconPrefab;
		tabsContent = a_data.tabsContent;
		shopId = a_data.shopId;
		tabIndex = a_data.tabIndex;
		mUserItems = new BotDrawerData(player);
		foreach (int id in Singleton<User>.instance.tryedItems.tryedItemsIds)
		{
			mUserItems.TryItem(Shop.Instance.GetItemById(id));
		}
	}

	public Player player { get; private set; }
	public ItemIcon iconPrefab { get; private set; }
	public TabsContent tabsContent { get; private set; }
	public int shopId { get; private set; }
	public int tabIndex { get; private set; }

	/// <summary>
	/// The scene the shop's back button goes to.
	/// </summary>
	public abstract string returnScene { get; }

	public abstract bool showStatisticsButton { get; }

	/// <summary>
	/// Whether leaving with tried items to pay for asks first (the close window).
	/// </summary>
	public abstract bool showCloseWindow { get; }

	public virtual bool characterCreationMode
	{
		get { return false; }
	}

	public virtual string continueButtonLabel
	{
		get { return string.Empty; }
	}

	/// <summary>
	/// Ends the name of the shop's background picture.
	/// </summary>
	public virtual string shopBackSuffix
	{
		get { return string.Empty; }
	}

	public virtual bool showSetsInfo
	{
		get { return true; }
	}

	public virtual bool showBucketInfo
	{
		get { return true; }
	}

	public abstract EState GetState();

	public abstract bool GetNeedShowSlotInfoButton();

	public virtual void OnSceneLoadFinish()
	{
	}

	public virtual void ContinueButtonPress()
	{
	}

	/// <summary>
	/// The group's items that this shop sells to the player's sex.
	/// </summary>
	public virtual List<Item> GetItemsInGroup(string group)
	{
		return Shop.Instance.GetAllItemsByGroup(group).FindAll(i => i.GetShopId() == shopId && i.visible && i.sex == player.sex);
	}

	/// <summary>
	/// The open tab's items: the tried ones in the tried tab, else its group's.
	/// </summary>
	public List<Item> GetTabItems()
	{
		return IsTryedTab() ? mUserItems.GetTryedItems() : tabsContent.PrepareItemsInGroup(GetItemsInGroup(tabsContent.groups[tabIndex]));
	}

	/// <summary>
	/// Another tab lists all its colours.
	/// </summary>
	public void OpenTab(int a_tabIndex)
	{
		if (a_tabIndex != tabIndex)
		{
			tabsContent.color = 0;
		}
		tabIndex = a_tabIndex;
		OnNewTabCall();
	}

	public List<Item> GetDisplayedItems()
	{
		return mUserItems.GetDisplayedItems();
	}

	public Player GetBot()
	{
		return mUserItems.GetBot();
	}

	protected bool IsTryedTab()
	{
		return tabIndex == TabsContent.TRYED_TAB;
	}

	protected void OnNewTabCall()
	{
		SaveCalls.Call(OnNewTab);
	}

	protected void OnUpdateCall()
	{
		SaveCalls.Call(OnUpdate);
	}

	public List<Item> GetItemsToBuy(bool addFreeItems)
	{
		return mUserItems.GetAllItemsToBuy(addFreeItems);
	}

	public bool BuyAllItems(bool addFreeItems)
	{
		return mShopOperations.BuyAllItems(addFreeItems);
	}

	public void ClearItems()
	{
		mShopOperations.ClearItems();
	}

	public bool GetNeedShowCloseButton()
	{
		return IsTryedTab();
	}

	public ItemIcon GetIconPrefab()
	{
		return iconPrefab;
	}

	public virtual float GetSlotIconScale()
	{
		return iconPrefab.transform.localScale.x;
	}

	public void OnSlotClick(Slots.IShopSlotContent slot)
	{
		mShopOperations.OnSlotClick(slot);
	}

	public void OnSlotButtonClick(Slots.IShopSlotContent slot)
	{
		mShopOperations.OnSlotButtonClick(slot);
	}

	public void OnSlotCloseClick(Slots.IShopSlotContent slot)
	{
		mShopOperations.OnSlotCloseClick(slot);
	}

	public bool IsOn(Item item)
	{
		return mUserItems.IsOn(item);
	}

	public bool IsOwn(Item item)
	{
		return mUserItems.HasItem(item);
	}

	public bool IsEquped(Item item)
	{
		return mUserItems.IsEquiped(item);
	}

	public bool IsDisplayed(Item item)
	{
		return mUserItems.IsDisplayed(item);
	}

	public virtual int CompareItems(Item a, Item b)
	{
		return ItemsCustomSort.SortItems(a, b, true);
	}

	public void UnlockItem(Transform button, Item item)
	{
		mShopOperations.UnlockItem(button, item);
	}
}
