/*
 * Lays out one view per category item and waits until every view has finished drawing. It then
 * plays the panel tween, the title tween and the staggered item animations, and raises OnAnimEnd
 * when the last item animation ends. mWaitCounter counts views still drawing and mWaitAnimCounter
 * counts animations still running. ShowDropItems resets both, and it clears the old views when
 * called again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DropItems.Show
{
	public class DIShowPanel : MonoBehaviour
	{
		public DIShowItemView itemViewPrefab;
		public UIGrid itemGrid;
		public UITweener showTweener;
		public UITweener titleTweener;

		private DICategoryItems<DIItem> mCategoryItems;

		private bool mAllIsInstantiated;
		private int mWaitCounter;
		private int mWaitAnimCounter;
		
		private List<DIShowItemView> mItems;

		public event Action OnAnimEnd;

		public DIShowPanel()
		{
		}

		public void ShowDropItems(DICategoryItems<DIItem> categoryItems)
		{
			mCategoryItems = categoryItems;
			mAllIsInstantiated = false;
			mWaitCounter = 0;
			mWaitAnimCounter = 0;

			showTweener.SetOnFinished(OnShowTweenerFinished);
			showTweener.ResetToBeginning();
			// The tween is kept disabled here, so CheckAnimationStart's enabled test means the
			// tween has already been started.
			showTweener.enabled = false;
			titleTweener.ResetToBeginning();
			titleTweener.enabled = false;

			if(mItems == null)
			{
				mItems = new List<DIShowItemView>();
			}
			else
			{
				foreach(DIShowItemView itemView in mItems)
				{
					itemView.Clear();
				}
				mItems.Clear();
				GameObjectUtils.ClearChildren(itemGrid.transform);
			}

			foreach(DIItem item in mCategoryItems.items)
			{
				Item shopItem = Shop.Instance.GetItemById(item.itemID);

				DIShowItemView divItem = GameObjectUtils.AddChild<DIShowItemView>(
					itemGrid.gameObject, 
					itemViewPrefab,
					true,
					false);

				// The view is counted before subscribing, and mAllIsInstantiated stays false until
				// the loop ends. This way a view that finishes drawing at once cannot start the
				// tween before the rest exist.
				mWaitCounter++;
				mWaitAnimCounter++;
				divItem.OnDrawingComplete += OnDrawingComplete;
				divItem.SetItem(shopItem);
				mItems.Add(divItem);
			}
			itemGrid.Reposition();
			mAllIsInstantiated = true;
			CheckAnimationStart();
		}

		public void PickupItems()
		{
			// Copied first, because each pickup removes from mCategoryItems.items during the loop.
			List<DIItem> items = new List<DIItem>(mCategoryItems.items);
			foreach(DIItem itemToSend in items)
			{
				mCategoryItems.PickupItem(itemToSend);
			}

			for(int idx = 0, max = mItems.Count; idx < max; ++idx)
			{
				// Pickup removes the items from the data only; the views remain, and their icons
				// are animated here.
				DIAnimationManager.instance.AddAnimation(mItems[idx].iconHolder.transform, false, null);
			}
		}

		private void OnShowTweenerFinished()
		{
			titleTweener.Play(true);
			// Items start one after another. With a 0.5 s title tween they start at 0.5, 0.85 and
			// 1.2 s.
			float delay = titleTweener.duration;
			foreach(DIShowItemView itemView in mItems)
			{
				itemView.OnAnimEnd += OnItemAnimEnd;
				itemView.StartAnimation(delay);
				delay += itemView.animationDuration;
			}
		}

		private void OnItemAnimEnd(DIShowItemView itemView)
		{
			itemView.OnAnimEnd -= OnItemAnimEnd;
			--mWaitAnimCounter;
			if(mWaitAnimCounter == 0)
			{
				SaveCalls.Call(OnAnimEnd);
			}
		}

		private void CheckAnimationStart()
		{
			// With no items the counter is already zero, so the tween starts right away.
			if(!mAllIsInstantiated || mWaitCounter > 0 || showTweener.enabled)
			{
				return;
			}
			showTweener.Play(true);
		}

		// callback
		private void OnDrawingComplete(DIBaseItemView itemView)
		{
			itemView.OnDrawingComplete -= OnDrawingComplete;
			--mWaitCounter;
			CheckAnimationStart();
		}
	}
}
