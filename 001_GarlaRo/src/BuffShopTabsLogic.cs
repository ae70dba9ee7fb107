using System;
using SoundsSystem;
using UnityEngine;

/// <summary>
/// The storage window's tabs: one is active at a time. A tab's icon (the child of the same index of
/// the icon grid, made from its prefab) shows while the tab has something to show; an empty active tab shows its empty
/// label (in the shop only when the tab's label is not for the storage alone).
/// </summary>
public class BuffShopTabsLogic : MonoBehaviour
{
	public UILabel emptyLabel;

	private StorageWindowPresenter mPresenter;
	private IBuffAction mBuffAction;
	private UIGrid mIcons;
	private BaseBuffTab[] mTabs;
	private int mActive = -1;

	public void Init(StorageWindowPresenter a_presenter, winSystem.StorageWindow a_window, UIGrid a_iconsPrefab, BaseBuffTab[] a_tabs)
	{
		mPresenter = a_presenter;
		mBuffAction = a_window;
		mIcons = gameObject.AddChild(a_iconsPrefab);
		mTabs = a_tabs;
		foreach (BaseBuffTab tab in a_tabs)
		{
			tab.Deactivate();
		}
	}

	/// <summary>
	/// Opens the first tab that has something to show, or the first tab when none has.
	/// </summary>
	public void OpenShop()
	{
		ScrollTo(Math.Max(Array.FindIndex(mTabs, t => t.HasItemsToShow(!mPresenter.isStorage)), 0), false);
	}

	/// <summary>
	/// Makes the tab of the index the active one; a tap on its icon plays the click.
	/// </summary>
	public void ScrollTo(int a_index, bool a_byTap)
	{
		if (a_byTap)
		{
			SoundHelper.PlayInteractSound(E_InteractEvents.button_click);
		}
		if (mActive >= 0 && mActive != a_index)
		{
			mTabs[mActive].Deactivate();
		}
		mActive = a_index;
		mTabs[a_index].Activate(mPresenter, mBuffAction);
		UpdateView();
	}

	public void UpdateSlots(bool a_refill)
	{
		mTabs[mActive].UpdateSlots(a_refill);
		UpdateView();
	}

	private void UpdateView()
	{
		bool isShop = !mPresenter.isStorage;
		for (int i = 0; i < mTabs.Length && i < mIcons.transform.childCount; i++)
		{
			mIcons.transform.GetChild(i).gameObject.SetActive(mTabs[i].HasItemsToShow(isShop));
		}
		mIcons.Reposition();
		BaseBuffTab tab = mTabs[mActive];
		bool showEmpty = tab.IsEmpty() && !(isShop && tab.onlyStorageTabLabel);
		emptyLabel.gameObject.SetActive(showEmpty);
		if (showEmpty)
		{
			emptyLabel.text = Singleton<FCLocalization>.instance.GetStr(tab.emptyTabLabel);
		}
	}
}
