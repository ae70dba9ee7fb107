/*
 * Configures ShopPresenter for the organ shop. OrganShopOperations is given the group and
 * displayed-item lookups, the tab content receives the player, and the shop returns to "City" and
 * shows the close window. Statistics, set info, bucket info and slot info are hidden, and the shop
 * uses an icon scale of 0.82 and the organ sort.
 */
using System.Collections.Generic;

public class OrganShopPresenter : ShopPresenter
{
    public OrganShopPresenter(InitData data) : base(data)
    {
        mShopOperations = new OrganShopOperations(player, mUserItems, IsTryedTab, OnNewTabCall, GetItemsInGroup, GetDisplayedItems);
        mShopOperations.OnNeedUpdate += OnUpdateCall;
        (tabsContent as OrganTabsContent).SetPlayer(player);
    }

    public override string shopBackSuffix
    {
        get { return "_salon"; }
    }

    public override string returnScene
    {
        get { return "City"; }
    }

    public override bool showStatisticsButton
    {
        get { return false; }
    }

    public override bool showSetsInfo
    {
        get { return false; }
    }

    public override bool showBucketInfo
    {
        get { return false; }
    }

    public override bool showCloseWindow
    {
        get { return true; }
    }

    public override ShopPresenter.EState GetState()
    {
        return EState.OrganShop;
    }

    /// <summary>
    /// Returns the first displayed item of the type in GetDisplayedItems order, or null when none
    /// matches.
    /// </summary>
    public Item GetSelectedItem(Item.E_ItemType type)
    {
        var displayedItems = mUserItems.GetDisplayedItems();
        foreach (var item in displayedItems)
        {
            if(item.type == type)
                return item;
        }

        return null;
    }

    public override bool GetNeedShowSlotInfoButton()
    {
        return false;
    }

    public List<Item> GetSkinTabContent()
    {
        return (tabsContent as OrganTabsContent).GetSkinTabContent();
    }

    public List<Item> PrepareItemsInGroup(List<Item> itemsInGroup)
    {
        return (tabsContent as OrganTabsContent).PrepareItemsInGroup(itemsInGroup);
    }

    /// <summary>
    /// Keeps the shop's items for the group in their order that RealNeedShow accepts, so an empty
    /// group gives an empty list.
    /// </summary>
    public override List<Item> GetItemsInGroup(string group)
    {
        var items = new List<Item>();
        var itemsFromShop = Shop.Instance.GetAllItemsByGroup(group);

        for (int i = 0; i < itemsFromShop.Count; i++)
        {
            if ((tabsContent as OrganTabsContent).RealNeedShow(itemsFromShop[i]))
                items.Add(itemsFromShop[i]);
        }

        return items;
    }

    public override float GetSlotIconScale()
    {
        return 0.82f;
    }

    public override int CompareItems(Item a, Item b)
    {
        return ItemsCustomSort.SortOrgans(a, b, player);
    }
}
