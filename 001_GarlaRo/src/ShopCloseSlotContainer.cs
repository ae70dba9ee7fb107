/*
 * Slot container for the closed shop: it sets offsets of 0 on x and 154 on y, resets the scroll
 * bar to 0 after repositioning, passes an empty string when building slot data, and ignores info
 * clicks.
 */
using UnityEngine;
using fastJSON;
using Slots;

public class ShopCloseSlotContainer : SlotContainer
{
	public UIScrollBar scrollBar;

	protected override void InitOffset()
	{
		mXofffset = 0.0f;
		mYofffset = 154f;
	}
	
	protected override void RepositionSlots()
	{
		base.RepositionSlots();
		scrollBar.value = 0.0f;
	}
	
	protected override ShopSlotData CreateData (IShopPresenter shopPresenter, Item item)
	{
		return new ShopSlotData(shopPresenter, item, string.Empty);
	}
	
	protected override void infoOpenClick (ShopSlotContent slot)
	{
	}

	protected override void infoCloseClick(ShopSlotContent slot){}	
}
