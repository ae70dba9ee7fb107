using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of tab icons (a copy of the grid given to Init) of which one tab is open: each icon is a
/// toggle that opens its tab, and OnNewIndex tells which tab opened.
/// </summary>
public class TabPanel : MonoBehaviour
{
	public event Action<int> OnNewIndex;

	private UIGrid mTabs;
	private readonly List<UIToggle> mIcons = new List<UIToggle>();

	public int iconIndex { get; private set; }

	public void Init(UIGrid a_tabsPrefab)
	{
		mTabs = GameObjectUtils.AddChild(gameObject, a_tabsPrefab, false, true);
		ResetIcons();
	}

	public GameObject GetTabsInstance()
	{
		return mTabs.gameObject;
	}

	public GameObject GetIcon(int a_index)
	{
		return mIcons[a_index].gameObject;
	}

	/// <summary>
	/// Takes the grid's children, in their order, as the icons again (after they were changed).
	/// </summary>
	public void ResetIcons()
	{
		mIcons.Clear();
		foreach (Transform child in mTabs.GetChildList())
		{
			UIToggle icon = child.GetComponent<UIToggle>();
			int index = mIcons.Count;
			EventDelegate.Set(icon.onChange, () => OnIconChange(index));
			mIcons.Add(icon);
		}
		mTabs.Reposition();
	}

	/// <summary>
	/// Opens the tab and switches its icon on, the others off. OnNewIndex is raised when the open
	/// tab changes, and always with a_force.
	/// </summary>
	public void OpenTab(int a_index, bool a_force)
	{
		if (a_index == iconIndex && !a_force)
		{
			return;
		}
		iconIndex = a_index;
		for (int i = 0; i < mIcons.Count; i++)
		{
			mIcons[i].value = i == a_index;
		}
		SaveCalls.Call(OnNewIndex, a_index);
	}

	private void OnIconChange(int a_index)
	{
		if (UIToggle.current.value)
		{
			OpenTab(a_index, false);
		}
	}
}
