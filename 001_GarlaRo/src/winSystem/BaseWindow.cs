using UnityEngine;

namespace winSystem
{
	/// <summary>
	/// A window that WinManager shows for a window info. A window type whose class is not in the
	/// code opens as a plain BaseWindow: a blank window of the info's type.
	/// </summary>
	[RequireComponent(typeof(UIPanel))]
	public class BaseWindow : MonoBehaviour
	{
		public enum EType
		{
			None,
			ModalDialog,
			Achievements,
			BuyEnergy,
			BuyClosedShopWindow,
			ClothShopCloseWindow,
			CraftRawFoundWindow,
			CraftWindow,
			DailyBonus,
			FirstSessionDialog,
			HelpWindow,
			HSSellWindow,
			Inbox,
			InviteFriendWindow,
			LoseShowWindow,
			NewLevel,
			NewsWindow,
			NotEnoughMoney,
			PurchaseResultWindow,
			RateUsWindow,
			RoomUnlockWindow,
			SellItemWindow,
			SettingsWindow,
			SocialConnect,
			SpecialOfferWindow,
			SpeedUpShowWindow,
			StorageWindow,
			SwitchLocaleWindow,
			TopAwardWindow,
			UnlockWindow,
			UpdateGameWindow,
			WheelOfFortune,
			WinShowWindow
		}

		private EType mType;
		private BaseWindowInfo mInfo;
		private bool mInited;
		private int mSortingOrder;

		/// <summary>
		/// A plain window has the type of the info it was opened for.
		/// </summary>
		public virtual EType windowType
		{
			get { return mType; }
		}

		/// <summary>
		/// A closed window may be shown again for another info of its type.
		/// </summary>
		protected virtual bool isClosed
		{
			get { return mInfo == null; }
		}

		internal bool closed
		{
			get { return isClosed; }
		}

		internal BaseWindowInfo shownInfo
		{
			get { return mInfo; }
		}

		public void Close()
		{
			Singleton<WinManager>.instance.CloseWindow(this);
		}

		public virtual bool CanBeClosedWithBackButton()
		{
			return true;
		}

		public virtual bool NeedToCloseOnSceneUnload()
		{
			return true;
		}

		public void UpdatePanels()
		{
			UpdatePanels(mSortingOrder);
		}

		/// <summary>
		/// Puts every panel of the window at the sorting order, so it draws over the windows below.
		/// </summary>
		public virtual void UpdatePanels(int a_sortingOrder)
		{
			mSortingOrder = a_sortingOrder;
			foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
			{
				panel.sortingOrder = a_sortingOrder;
			}
		}

		/// <summary>
		/// Once per window object, before its first showing.
		/// </summary>
		protected virtual void init()
		{
		}

		protected virtual void onShow(BaseWindowInfo a_info)
		{
		}

		protected virtual void onClose()
		{
		}

		/// <summary>
		/// After each closing, once the window is hidden.
		/// </summary>
		protected virtual void onClearState()
		{
		}

		/// <summary>
		/// When the window object is destroyed, if it was ever shown.
		/// </summary>
		protected virtual void clear()
		{
		}

		internal void Show(BaseWindowInfo a_info, int a_sortingOrder)
		{
			mType = a_info.windowType;
			mInfo = a_info;
			gameObject.SetActive(true);
			if (!mInited)
			{
				mInited = true;
				init();
			}
			UpdatePanels(a_sortingOrder);
			onShow(a_info);
		}

		internal void Hide()
		{
			onClose();
			gameObject.SetActive(false);
			mInfo = null;
			onClearState();
		}

		private void OnDestroy()
		{
			if (mInited)
			{
				clear();
			}
		}
	}
}
