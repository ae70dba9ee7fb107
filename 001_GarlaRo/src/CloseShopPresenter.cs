/*
 * Presents a review list of items for the shop-close step through IShopPresenter, and works in one
 * of two modes. When a ShopPresenter is given, almost every query and action is forwarded to it,
 * and OnUpdate is raised after slot clicks. When it is null, the class builds its own
 * BotDrawerData from the user's tried item ids and a BaseShopOperations, and both of those raise
 * OnUpdate through OnUpdateCall. TryToClose decides whether the close window is needed or the list
 * can simply be settled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CloseShopPresenter : IShopPresenter
{
    private ShopPresenter mShopPresenter;
    private ItemIcon mIconPrefab;
    private BotDrawerData mUserItems;
    private BaseShopOperations mShopOperations;
    private Slots.SlotsContainer mSlotsContainer;
    private Player mPlayer;

    public Action toBucket { get; protected set; }
    public bool showBucketButton { get; protected set; }

    public event Action OnUpdate;

    public CloseShopPresenter(ShopPresenter shopPresenter, ItemIcon iconPrefab, Action toBucket, bool showBucketButton, Player player)
    {
        mShopPresenter = shopPresenter;
        mIconPrefab = iconPrefab;
        this.toBucket = toBucket;
        this.showBucketButton = showBucketButton;
        mPlayer = player;
        
        // Standalone mode. Only this branch creates mUserItems and mShopOperations, so in the
        // other mode they stay null and are only read in the else branches below.
        if (mShopPresenter == null)
        {
            mUserItems = new BotDrawerData(player);
            var tryedItemsArr = Singleton<User>.instance.tryedItems.tryedItemsIds;

            // An id whose item IsOn already reports as on is skipped, so it is not tried a second
            // time.
            for (int i = 0; i < tryedItemsArr.Length; i++)
            {
                Item item = Shop.Instance.GetItemById(tryedItemsArr[i]);
                if (!mUserItems.IsOn(item))
                    mUserItems.TryItem(item);
            }

            // IsTryedTab always answers true here, and both the constructor callback and
            // OnNeedUpdate lead to OnUpdateCall.
            mShopOperations = new BaseShopOperations(mPlayer, mUserItems, IsTryedTab, OnUpdateCall);
            mShopOperations.OnNeedUpdate += OnUpdateCall;
        }
    }

    public void SetSlotsContainer(Slots.SlotsContainer slotsContainer)
    {
        mSlotsContainer = slotsContainer;
    }

    private bool IsTryedTab()
    {
        return true;
    }

    private void OnUpdateCall()
    {
        SaveCalls.Call(OnUpdate);
    }

    public List<Item> GetItems(bool addFreeItems)
    {
        if (mShopPresenter != null)
            return mShopPresenter.GetItemsToBuy(addFreeItems);
        else
            return GetItemsToBuy(addFreeItems);
    }

    public ItemIcon GetIconPrefab()
    {
        if (mShopPresenter != null)
            return mShopPresenter.iconPrefab;
        else
            return mIconPrefab;
    }

    private List<Item> GetItemsToBuy(bool addFreeItems)
    {
        return mUserItems.GetAllItemsToBuy(addFreeItems);
    }

    public bool BuyAllItems()
    {
        if (mShopPresenter != null)
            return mShopPresenter.BuyAllItems(true);
        else
            return mShopOperations.BuyAllItems(true);
    }

    public void ClearItems()
    {
        if (mShopPresenter != null)
            mShopPresenter.ClearItems();
        else
            mShopOperations.ClearItems();
    }

    public bool TryToClose()
    {
        bool result = false;

        // GetItems(true) counts every listed item, while IsOnlyFreeItems checks GetItems(false).
        // Two free items and no paid ones are bought silently, then cleared, and the method
        // returns false. Any paid item opens the close window and returns true with nothing
        // cleared. An empty list is only cleared and returns false.
        if (GetItems(true).Count > 0)
        {
            if (IsOnlyFreeItems())
            {
                // The result of BuyAllItems is not used, and ClearItems still runs after it.
                BuyAllItems();
            }
            else
            {
                result = true;
            }
        }

        if (result)
        {
            winSystem.WinHelper.ShowShopCloseWindow();
        }
        else
        {
            ClearItems();
        }

        return result;
    }

    public Slots.SlotsContainer GetSlotContainer()
    {
        return mSlotsContainer;
    }

    /// <summary>
    /// The separator, Review state, tab and shop id 0, the shown close button and the hidden info
    /// button are fixed answers in both modes.
    /// </summary>
    public ScrollSeparatorController GetSeparatorController()
    {
        return null;
    }

    public ShopPresenter.EState GetState()
    {
        return ShopPresenter.EState.Review;
    }

    public bool GetNeedShowCloseButton()
    {
        return true;
    }

    public int GetTabIndex()
    {
        return 0;
    }

    public int GetShopId()
    {
        return 0;
    }

    public void OnSlotClick(Slots.IShopSlotContent slot)
    {
    }

    public void OnSlotButtonClick(Slots.IShopSlotContent slot)
    {
        // In standalone mode nothing is raised here directly, so any update comes through
        // mShopOperations' callbacks.
        if (mShopPresenter != null)
        {
            mShopPresenter.OnSlotButtonClick(slot);
            OnUpdateCall();
        }
        else
            mShopOperations.OnSlotButtonClick(slot);
    }

    public void OnSlotCloseClick(Slots.IShopSlotContent slot)
    {
        if (mShopPresenter != null)
        {
            mShopPresenter.OnSlotCloseClick(slot);
            OnUpdateCall();
        }
        else
            mShopOperations.OnSlotCloseClick(slot);
    }

    public bool IsOn(Item item)
    {
        if (mShopPresenter != null)
            return mShopPresenter.IsOn(item);
        else
            return mUserItems.IsOn(item);
    }

    public bool IsOwn(Item item)
    {
        if (mShopPresenter != null)
            return mShopPresenter.IsOwn(item);
        else
            return mUserItems.HasItem(item);
    }

    public bool IsEquped(Item item)
    {
        if (mShopPresenter != null)
            return mShopPresenter.IsEquped(item);
        else
            return mUserItems.IsEquiped(item);
    }

    public bool IsDisplayed(Item item)
    {
        if (mShopPresenter != null)
            return mShopPresenter.IsDisplayed(item);
        else
            return mUserItems.IsDisplayed(item);
    }

    public bool GetNeedShowSlotInfoButton()
    {
        return false;
    }

    /// <summary>
    /// The standalone scale is the prefab's local x scale, so iconPrefab must be non-null when no
    /// ShopPresenter is given.
    /// </summary>
    public float GetSlotIconScale()
    {
        if (mShopPresenter != null)
            return mShopPresenter.GetSlotIconScale();
        else
            return mIconPrefab.transform.localScale.x;
    }

    /// <summary>
    /// Sorting is never forwarded and always uses SortItems with false, in both modes.
    /// </summary>
    public int CompareItems(Item a, Item b)
    {
        return ItemsCustomSort.SortItems(a, b, false);
    }

    public void UnlockItem(Transform button, Item item)
    {
        if (mShopPresenter != null)
            mShopPresenter.UnlockItem(button, item);
        else
            mShopOperations.UnlockItem(button, item);
    }

    /// <summary>
    /// An empty list also counts as only free, but TryToClose calls this only after finding at
    /// least one item.
    /// </summary>
    private bool IsOnlyFreeItems()
    {
        return GetItems(false).Count == 0;
    }
}
