using System;
using System.Collections.Generic;

/// <summary>
/// A shop's tabs: the item groups they list, in order. The clothes shops list the items tried on
/// in the tab after them, TRYED_TAB. A colour chosen lists only the items of that colour.
/// </summary>
public class TabsContent
{
	public const int TRYED_TAB = 6;

	public static readonly string[] CLOTH_GROUPS = { "tops", "bottoms", "dresses", "shoes", "hats", "bags" };

	public readonly string[] groups;

	/// <summary>
	/// The colour id the lists keep to; 0 for all.
	/// </summary>
	public int color;

	public TabsContent(string[] a_groups)
	{
		groups = a_groups;
	}

	public List<Item> PrepareItemsInGroup(List<Item> a_itemsInGroup)
	{
		return color == 0 ? a_itemsInGroup : a_itemsInGroup.FindAll(i => Array.IndexOf(i.colorIds, color) >= 0);
	}
}

/// <summary>
/// The beauty salon's tabs: the body parts of the player's sex, and the skins, which have a view of
/// their own.
/// </summary>
public class OrganTabsContent : TabsContent
{
	private Player mPlayer;

	public OrganTabsContent() : base(new[] { "hair", "eyes", "lips" })
	{
	}

	public void SetPlayer(Player a_player)
	{
		mPlayer = a_player;
	}

	public bool RealNeedShow(Item a_item)
	{
		return a_item.visible && a_item.sex == mPlayer.sex && a_item.type != Item.E_ItemType.EIT_SKIN;
	}

	public List<Item> GetSkinTabContent()
	{
		return Shop.Instance.IterateAllOrgans().FindAll(i => i.visible && i.sex == mPlayer.sex && i.type == Item.E_ItemType.EIT_SKIN);
	}
}
