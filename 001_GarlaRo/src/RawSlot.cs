/*
 * Shop slot for a raw item. Init takes the item and its press and release callbacks from
 * RawSlotData, shows the stored amount and draws the icon. UpdateData refreshes the amount and
 * returns it. Press reports the slot's world position together with the item.
 */
using UnityEngine;
using SoundsSystem;

public class RawSlot : BaseBuffShopSlot
{
	public tk2dSprite icon;
	public UILabel ammoLabel;

	private Item mItem;
	private System.Action<Vector3, Item> mOnPressed;
	private System.Action mOnReleassed;
	
	public override void Init (BaseBuffShopSlotData slotData)
	{
		// Init needs a RawSlotData; with any other type the cast gives null.
		var data = slotData as RawSlotData;
		mTransf = transform;
		mItem = data.item;
		mOnPressed = data.onPressed;
		mOnReleassed = data.onReleassed;
		
		ammoLabel.text = Singleton<User>.instance.GetStorageItemAmmoByItem(mItem).ToString();
		CollectionManager.DrawImage(icon, mItem.name);
	}
	
	public override int UpdateData()
	{
		int newAmmo = Singleton<User>.instance.GetStorageItemAmmoByItem(mItem);
		ammoLabel.text = newAmmo.ToString();
		
		return newAmmo;
	}
	
	public void Press()
	{
		SaveCalls.Call(mOnPressed, mTransf.position, mItem);
	}
	
	public void Release()
	{
		SaveCalls.Call(mOnReleassed);
	}
	
	public override UIWidget GetWidget ()
	{
		return null;
	}
}
