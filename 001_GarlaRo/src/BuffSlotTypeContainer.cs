using System;
using System.Collections.Generic;

/// <summary>
/// A tab's list of the consumables of one type: on sale up to the player's level in the shop,
/// owned in the storage. Packs are left to their own tab. In the storage the switch button goes to
/// the buff shop, unless the scene does not let the shop open.
/// </summary>
public class BuffSlotTypeContainer : BaseBuffSlotContainer
{
	private const string TO_SHOP_LABEL = "ET_STORAGE_TO_SHOP";
	private const string SHOP_SHORTCUT = "BuffShop";

	public Item.E_ItemType type;

	public override string storageButtonLabelKey
	{
		get { return !canBuy && canOpenShow ? TO_SHOP_LABEL : null; }
	}

	public override Action storageButtonAction
	{
		get
		{
			if (storageButtonLabelKey == null)
			{
				return null;
			}
			return () => Singleton<SceneTeleporter>.instance.GoByShortcut(SHOP_SHORTCUT);
		}
	}

	protected override void onStartInit()
	{
	}

	protected override void onFinishInit()
	{
		Reposition();
	}

	protected override void onFinishUpdate()
	{
		Reposition();
	}

	protected override bool isNeedShow(Item a_data)
	{
		return !((Consumable)a_data).isPack;
	}

	protected override List<Item> getAllItems(bool a_isShop)
	{
		return BuffItemGetter.getAllItems(a_isShop, type).ConvertAll(c => (Item)c);
	}

	/// <summary>
	/// Lays the slots out when their parent is a grid.
	/// </summary>
	private void Reposition()
	{
		UIGrid grid = slotContainer.GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
		}
	}
}
