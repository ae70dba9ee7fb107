using UnityEngine;

/// <summary>
/// What a list of shop items asks of the screen it is on: how each item is shown, what a tap on
/// its slot does, and the order of the items.
/// </summary>
public interface IShopPresenter
{
	ShopPresenter.EState GetState();

	/// <summary>
	/// Whether a tried item's slot has the cross that takes it off.
	/// </summary>
	bool GetNeedShowCloseButton();

	bool GetNeedShowSlotInfoButton();

	ItemIcon GetIconPrefab();

	float GetSlotIconScale();

	void OnSlotClick(Slots.IShopSlotContent slot);

	void OnSlotButtonClick(Slots.IShopSlotContent slot);

	void OnSlotCloseClick(Slots.IShopSlotContent slot);

	/// <summary>
	/// Tried on in the shop.
	/// </summary>
	bool IsOn(Item item);

	bool IsOwn(Item item);

	bool IsEquped(Item item);

	/// <summary>
	/// Shown on the character: tried on, or worn and not covered by a tried item.
	/// </summary>
	bool IsDisplayed(Item item);

	int CompareItems(Item a, Item b);

	void UnlockItem(Transform button, Item item);
}
