/*
 * Shows one house drop as a clickable icon. SetItem stores the item and click callback,
 * DrawingComplete fits the collider to the drawn icon, and a click hides the icon, calls the
 * callback and opens the found-item window.
 */
using System;
using UnityEngine;

namespace DropItems.House
{
	public class DIHouseItemView : DIBaseItemView
	{
		public BoxCollider clickCollider;
		public UISprite commonIcon;

		private const float COLLIDER_SCALE = 2f;
		
		private Action<DIHouseItemView> mOnClick;
		private Item mItem;

		public DIHouseItemView()
		{
		}

		public void SetItem(Item item, Action<DIHouseItemView> callback)
		{
			clickCollider.enabled = true;
			commonIcon.gameObject.SetActive(true);
			commonIcon.spriteName = "raws_icons";
			commonIcon.autoResizeBoxCollider = true;
			mItem = item;
			mOnClick = callback;
		}

		public override void Clear()
		{
			mOnClick = null;
			base.Clear();
		}

		protected override void DrawingComplete(ItemView itemView)
		{
			base.DrawingComplete(itemView);
			Bounds itemBounds = NGUIMath.CalculateRelativeWidgetBounds(clickCollider.transform, commonIcon.transform);
			clickCollider.center = itemBounds.center;
			// The hit area is twice the icon bounds; for example, a 40×40 icon gets an 80×80
			// collider.
			clickCollider.size = itemBounds.size * COLLIDER_SCALE;
			clickCollider.enabled = true;
		}

		protected override float iconScale
		{
			get
			{
				return 160f;
			}
		}

		/// <summary>
		/// NGUI sends OnClick to the object whose collider was clicked.
		/// </summary>
		private void OnClick()
		{
			commonIcon.gameObject.SetActive(false);
			SaveCalls.Call(mOnClick, this);

			winSystem.WinHelper.ShowRawFoundWindow(mItem);
		}
	}
}
