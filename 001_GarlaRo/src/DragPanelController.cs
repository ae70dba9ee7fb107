using System;
using System.Collections.Generic;
using UnityEngine;

namespace Slots
{
	/// <summary>
	/// Tells which slots of a scrolled list are in the panel's view: a slot is shown when its widget
	/// comes into the view and hidden when it leaves, checked when the slots are set and after each
	/// drag. A slot without a widget is always in view. The events give the slot's index in the list
	/// set last.
	/// </summary>
	public class DragPanelController
	{
		public event Action<int> OnSlotShow;
		public event Action<int> OnSlotHide;

		private UIPanel mPanel;
		private UIScrollView mScrollView;
		private List<IBaseSlot> mSlots = new List<IBaseSlot>();
		private bool[] mShown = new bool[0];

		public void Init(UIPanel a_panel, UIScrollView a_scrollView)
		{
			mPanel = a_panel;
			mScrollView = a_scrollView;
			mScrollView.onDragFinished += UpdateVisibility;
		}

		/// <summary>
		/// The new slots start hidden, then those in view are shown.
		/// </summary>
		public void SetSlots(List<IBaseSlot> a_slots)
		{
			mSlots = a_slots;
			mShown = new bool[a_slots.Count];
			UpdateVisibility();
		}

		public void OnDestroy()
		{
			mScrollView.onDragFinished -= UpdateVisibility;
		}

		private void UpdateVisibility()
		{
			Vector4 view = mPanel.finalClipRegion;
			for (int i = 0; i < mSlots.Count; i++)
			{
				UIWidget widget = mSlots[i].GetWidget();
				bool inView = widget == null || InView(NGUIMath.CalculateRelativeWidgetBounds(mPanel.cachedTransform, widget.cachedTransform), view);
				if (inView != mShown[i])
				{
					mShown[i] = inView;
					SaveCalls.Call(inView ? OnSlotShow : OnSlotHide, i);
				}
			}
		}

		/// <summary>
		/// Whether the bounds overlap the view (centre x, y and size z, w).
		/// </summary>
		private static bool InView(Bounds a_bounds, Vector4 a_view)
		{
			return Mathf.Abs(a_bounds.center.x - a_view.x) * 2f < a_bounds.size.x + a_view.z
				&& Mathf.Abs(a_bounds.center.y - a_view.y) * 2f < a_bounds.size.y + a_view.w;
		}
	}
}
