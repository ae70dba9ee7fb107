using System.Collections.Generic;
using System.Linq;
using botDrawerSystem;
using UnityEngine;

/// <summary>
/// A shop's screen: the open tab's items and the character drawn in the items on show. The tab
/// buttons open their tab.
/// </summary>
public class ShopItemsView : MonoBehaviour
{
	public Slots.SlotContainer slots;
	public PlayerBotDrawer botDrawer;

	protected ShopPresenter mPresenter;

	public virtual void Init(ShopPresenter shopPresenter)
	{
		mPresenter = shopPresenter;
		mPresenter.OnNewTab += OpenNewTab;
		mPresenter.OnUpdate += OnUpdate;
		Singleton<User>.instance.OnResourcesChange += OnResourcesChange;
		slots.Init(shopPresenter);
	}

	private void OnDestroy()
	{
		if (mPresenter != null)
		{
			mPresenter.OnNewTab -= OpenNewTab;
			mPresenter.OnUpdate -= OnUpdate;
			Singleton<User>.instance.OnResourcesChange -= OnResourcesChange;
		}
	}

	public void OnTabClick(int a_tabIndex)
	{
		mPresenter.OpenTab(a_tabIndex);
	}

	public virtual void OpenNewTab()
	{
		slots.Fill(mPresenter.GetTabItems());
		UpdateSlots(false);
	}

	/// <summary>
	/// The slots' marks, and the character unless only the selection of items changed.
	/// </summary>
	public virtual void UpdateSlots(bool onlySelection)
	{
		slots.UpdateSlots();
		if (!onlySelection)
		{
			botDrawer.BindPlayer(mPresenter.GetBot());
		}
	}

	private void OnUpdate()
	{
		UpdateSlots(false);
	}

	/// <summary>
	/// The money changes the prices shown, not the character.
	/// </summary>
	private void OnResourcesChange()
	{
		UpdateSlots(true);
	}
}

/// <summary>
/// The colours of the open tab's items, one swatch each: a tap on one lists only the items of that
/// colour, a tap on it again all of them.
/// </summary>
public class ShopColorsView : MonoBehaviour
{
	public UISprite swatchPrefab;
	public GameObject chosenMark;

	private ShopPresenter mPresenter;
	private readonly List<UISprite> mSwatches = new List<UISprite>();

	public void Init(ShopPresenter a_presenter)
	{
		mPresenter = a_presenter;
	}

	public void OpenNewTab()
	{
		mSwatches.ForEach(s => Destroy(s.gameObject));
		mSwatches.Clear();
		TabsContent tabs = mPresenter.tabsContent;
		foreach (int color in mPresenter.GetItemsInGroup(tabs.groups[mPresenter.tabIndex]).SelectMany(i => i.colorIds).Distinct().OrderBy(c => c))
		{
			UISprite swatch = gameObject.AddChild(swatchPrefab);
			swatch.name = color.ToString();
			swatch.spriteName = Shop.Instance.GetColorById(color).icon;
			mSwatches.Add(swatch);
		}
	}

	public void UpdateSlots(bool onlySelection)
	{
		UISprite chosen = mSwatches.Find(s => s.name == mPresenter.tabsContent.color.ToString());
		chosenMark.SetActive(chosen != null);
		if (chosen != null)
		{
			chosenMark.transform.position = chosen.transform.position;
		}
	}

	public void OnColorClick(int a_color)
	{
		TabsContent tabs = mPresenter.tabsContent;
		tabs.color = tabs.color == a_color ? 0 : a_color;
		mPresenter.OpenTab(mPresenter.tabIndex);
	}
}

/// <summary>
/// The list of the skins of the player's sex, apart from the tabs: a tap on one puts it on.
/// </summary>
public class SkinColorView : Slots.SlotContainer
{
	public void Init(OrganShopPresenter a_presenter)
	{
		Init((IShopPresenter)a_presenter);
		Fill(a_presenter.GetSkinTabContent());
	}

	public void UpdateSlots(bool onlySelection)
	{
		UpdateSlots();
	}
}

/// <summary>
/// A separator between the parts of a scrolled list of items; the lists of the shop's close window
/// and of the show room have none.
/// </summary>
public class ScrollSeparatorController : MonoBehaviour
{
}
