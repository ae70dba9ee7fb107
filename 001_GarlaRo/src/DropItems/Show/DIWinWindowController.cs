/*
 * Opens the show panel for the user's "show" drops. On close it picks them up and tears everything
 * down, raising ItemsCleared at the end.
 */
using System;
using UnityEngine;

namespace DropItems.Show
{
	public class DIWinWindowController : MonoBehaviour
	{
		private const float CLOSE_DELAY = 1.3f;
		public DIShowPanel panelPrefab;
		public GameObject panelParent;
		
		private DIShowPanel mPanel;
		private DICategoryItems<DIItem> mCategoryItems;
		
		public event Action ItemsCleared;

		public DIWinWindowController()
		{
		}

		public void Show()
		{
			mCategoryItems = new DICategoryItems<DIItem>(
				Singleton<User>.instance.dropItemsData, "show");

			if(mCategoryItems.hasItems)
			{
				mPanel = GameObjectUtils.AddChild<DIShowPanel>(panelParent, panelPrefab, true, true);
				mPanel.ShowDropItems(mCategoryItems);
			}
			else
			{
				// There is nothing to show, so ItemsCleared fires at once.
				ClearAll();
			}
		}

		public void OnClose()
		{
			if(mPanel != null)
			{
				mPanel.PickupItems();
				// The panel stays for 1.3 s after pickup starts, so its pickup animations run
				// before Destroy.
				Singleton<Timer>.instance.AddDelayCall(ClearAll, CLOSE_DELAY);
			}
			else
			{
				ClearAll();
			}
		}

		private void ClearAll()
		{
			if(mPanel != null)
			{
				UnityEngine.Object.Destroy(mPanel.gameObject);
				mPanel = null;
			}
			if(mCategoryItems != null)
			{
				// Unhooks the category from the server's OnChange.
				mCategoryItems.Dispose();
				mCategoryItems = null;
			}
			SaveCalls.Call(ItemsCleared);
		}
	}
}
