using System;
using System.Collections.Generic;
using UnityEngine;

namespace winSystem
{
	/// <summary>
	/// Asked on leaving with tried items not yet bought: lists them with their total price, then
	/// buys them all and leaves, leaves without them, or goes to the bucket. The scene holds one
	/// that it gives the presenter to and listens to; the window WinManager opens from the prefab
	/// works for that one.
	/// </summary>
	public class ShopCloseWindow : BaseWindow
	{
		public ShopCloseSlotContainer slots;
		public UILabel silverLabel;
		public UILabel goldLabel;
		public GameObject bucketButton;

		public event Action OnExit;

		private static ShopCloseWindow sSceneWindow;
		private CloseShopPresenter mPresenter;

		public void SetPresenter(CloseShopPresenter a_presenter)
		{
			mPresenter = a_presenter;
			sSceneWindow = this;
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			mPresenter = sSceneWindow.mPresenter;
			mPresenter.OnUpdate += Redraw;
			slots.Init(mPresenter);
			bucketButton.SetActive(mPresenter.showBucketButton);
			Redraw();
		}

		protected override void onClose()
		{
			mPresenter.OnUpdate -= Redraw;
		}

		private void Redraw()
		{
			List<Item> items = mPresenter.GetItems(true);
			int gold = 0;
			int silver = 0;
			items.ForEach(i => { gold += i.goldPrice; silver += i.silverPrice; });
			slots.Fill(items);
			silverLabel.text = silver.ToString();
			goldLabel.text = gold.ToString();
		}

		/// <summary>
		/// Leaves once the purchase is answered; without the money, gives way to the
		/// not-enough-money window.
		/// </summary>
		public void OnBuyClick()
		{
			if (mPresenter.BuyAllItems())
			{
				RequestBehaviour.instance.WaitForAllRequestsComplete(Exit);
			}
			else
			{
				Close();
			}
		}

		public void OnLeaveClick()
		{
			mPresenter.ClearItems();
			Exit();
		}

		public void OnBucketClick()
		{
			Close();
			SaveCalls.Call(mPresenter.toBucket);
		}

		private void Exit()
		{
			Close();
			SaveCalls.Call(sSceneWindow.OnExit);
		}
	}

	/// <summary>
	/// Opens an item above the player's level for gold: shows the item, its level and its price.
	/// The scene holds one that it gives the presenter to; the window WinManager opens from the
	/// prefab works for that one.
	/// </summary>
	public class UnlockWindow : BaseWindow
	{
		public GameObject iconHolder;
		public UILabel levelLabel;
		public UILabel priceLabel;
		public Transform unlockButton;

		private static UnlockWindow sSceneWindow;
		private IShopPresenter mPresenter;
		private Item mItem;
		private ItemIcon mIcon;

		public void Init(IShopPresenter a_presenter)
		{
			mPresenter = a_presenter;
			sSceneWindow = this;
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			mPresenter = sSceneWindow.mPresenter;
			mItem = ((UnlockWindowInfo)a_info).item;
			if (mIcon == null)
			{
				mIcon = iconHolder.AddChild(mPresenter.GetIconPrefab());
			}
			mIcon.SetData(mItem);
			levelLabel.text = mItem.level.ToString();
			priceLabel.text = mItem.unlockPrice.ToString();
		}

		public void OnUnlockClick()
		{
			Close();
			mPresenter.UnlockItem(unlockButton, mItem);
		}
	}

	/// <summary>
	/// Sells a shop that the player's level does not open yet: its picture and its gold price.
	/// OnShopWasBought tells the id of a shop bought.
	/// </summary>
	public class BuyClosedShopWindow : BaseWindow, IGetRequestAnswer
	{
		public UITexture picture;
		public UILabel priceLabel;

		public static event Action<int> OnShopWasBought;

		private BuyClosedShopWindowInfo mInfo;
		private PhotoLoaderHelper mLoader;
		private int mBuyingShop;

		protected override void onShow(BaseWindowInfo a_info)
		{
			mInfo = (BuyClosedShopWindowInfo)a_info;
			priceLabel.text = mInfo.price.ToString();
			mLoader = new PhotoLoaderHelper(picture, mInfo.imgUrl, (loader, loaded, texture) => loader.Dispose());
			mLoader.StartLoading();
		}

		protected override void onClose()
		{
			mLoader.Dispose();
		}

		public void OnBuyClick()
		{
			mBuyingShop = mInfo.shopIndex;
			RequestFormat request = new RequestFormat(RequestBehaviour.Requests.shopBuy, new object[] { mBuyingShop });
			Close();
			if (Singleton<User>.instance.CheckMoney(mInfo.price, 0, request, false))
			{
				RequestBehaviour.instance.SendSeveral(this, request);
			}
		}

		void IGetRequestAnswer.HandleAnswer(RequestBehaviour.Requests[] a_requests, int a_errorCode)
		{
			if (a_errorCode == 0)
			{
				SaveCalls.Call(OnShopWasBought, mBuyingShop);
			}
		}

		bool IGetRequestAnswer.isDestroyable
		{
			get { return false; }
		}
	}
}
