/*
 * Data handed to buff shop slots: a base type holds the item, buff slots add a content prefab,
 * state, action handler and animation controller, and raw slots add press and release callbacks.
 */
using UnityEngine;

public class BaseBuffShopSlotData
{
	public Item item;

	public BaseBuffShopSlotData(Item item)
	{
		this.item = item;
	}
}

public class BuffSlotData : BaseBuffShopSlotData
{
	public BaseBuffSlotContent contentPrefab;
	public BuffSlot.E_State state;
	public IBuffAction buffActionHandler;
	public GarlaRo.BuffShop.BuffInfoAnimationController animController;

	/// <summary>
	/// Takes a Consumable rather than any Item, so buff slot data always carries a consumable.
	/// </summary>
	public BuffSlotData(Consumable item, BaseBuffSlotContent contentPrefab, BuffSlot.E_State state, IBuffAction buffActionHandler,
		GarlaRo.BuffShop.BuffInfoAnimationController animController) : base(item)
	{
		this.contentPrefab = contentPrefab;
		this.state = state;
		this.buffActionHandler = buffActionHandler;
		this.animController = animController;
	}
}

public class RawSlotData : BaseBuffShopSlotData
{
	public System.Action<Vector3, Item> onPressed;
	public System.Action onReleassed;

	public RawSlotData(Item item, System.Action<Vector3, Item> onPressed, System.Action onReleassed) : base(item)
	{
		this.onPressed = onPressed;
		this.onReleassed = onReleassed;
	}
}
