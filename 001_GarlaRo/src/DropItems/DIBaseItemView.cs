/*
 * Shows an item's icon under iconHolder and raises OnDrawingComplete when drawing has finished,
 * right away when ItemView drew synchronously and otherwise on its OnAllItemsDrawn event. Clear
 * and OnDestroy unsubscribe, reset the ItemView and remove the icon objects.
 */
using System;
using UnityEngine;

namespace DropItems {
	public class DIBaseItemView : MonoBehaviour {
		public event Action<DIBaseItemView> OnDrawingComplete;

		public GameObject iconPrefab;
		public GameObject iconHolder;

		ItemView mItemView;

		public void SetItem(Item item) {
			Clear();
			// The icon gets a uniform scale from iconScale, 300 unless a subclass overrides it.
			mItemView = ItemView.ShowItemIcon(item, iconHolder, iconPrefab, new Vector3(iconScale, iconScale, iconScale));
			if (mItemView.drawingInProgress) {
				mItemView.OnAllItemsDrawn += DrawingComplete;
			} else {
				DrawingComplete(mItemView);
			}
		}

		public virtual void Clear() {
			if (mItemView != null) {
				mItemView.OnAllItemsDrawn -= DrawingComplete;
				mItemView.Reset();
				mItemView = null;
			}
			GameObjectUtils.ClearChildren(iconHolder);
		}

		protected virtual void DrawingComplete(ItemView itemView) {
			// Only the reference is dropped, without Reset, so the drawn icon stays on screen
			// until the next Clear.
			mItemView.OnAllItemsDrawn -= DrawingComplete;
			mItemView = null;
            SaveCalls.Call(OnDrawingComplete, this);
		}

		protected virtual float iconScale {
			get {
				return 300f;
			}
		}

		void OnDestroy() {
			Clear();
		}
	}
}
