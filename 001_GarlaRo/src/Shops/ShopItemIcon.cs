using UnityEngine;

/// <summary>
/// An item's icon in the shops' lists and windows, drawn from the item's art; empty until it is
/// given an item.
/// </summary>
public class ShopItemIcon : ItemIcon
{
	private static readonly Vector3 ICON_SCALE = new Vector3(0.5f, 0.5f, 1f);

	public GameObject iconHolder;
	public tk2dSprite partPrefab;

	protected override void onInit()
	{
		iconHolder.SetActive(false);
	}

	protected override void onUpdate()
	{
		ItemView.ShowItemIcon(m_Item, iconHolder, partPrefab.gameObject, ICON_SCALE);
	}
}
