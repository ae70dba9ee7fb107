using System;
using UnityEngine;

namespace Slots
{
	/// <summary>
	/// A shop's slot: the item's icon, label and price, and marks for what the presenter says of
	/// it (shown on the character, worn, locked). Its taps go to the presenter: the slot puts the
	/// item on or takes it off, the button buys or unlocks it, the cross takes a tried item off.
	/// </summary>
	public class ShopSlotContent : BaseSlotContent, IShopSlotContent
	{
		public GameObject iconHolder;
		public UILabel nameLabel;
		public UILabel silverLabel;
		public UILabel goldLabel;
		public UILabel noteLabel;
		public GameObject onMark;
		public GameObject equipedMark;
		public GameObject lockMark;
		public GameObject buyButton;
		public GameObject closeButton;
		public GameObject infoButton;

		public event Action<ShopSlotContent> OnInfoOpen;
		public event Action<ShopSlotContent> OnInfoClose;

		private ShopSlotData mData;
		private ItemIcon mIcon;

		public Item GetItem()
		{
			return mData.item;
		}

		public override void SetData(BaseSlotData a_data)
		{
			mData = (ShopSlotData)a_data;
			if (mIcon == null)
			{
				mIcon = iconHolder.AddChild(mData.presenter.GetIconPrefab());
			}
			mIcon.transform.localScale = Vector3.one * mData.presenter.GetSlotIconScale();
			mIcon.SetData(mData.item);
			nameLabel.text = mData.item.label;
			noteLabel.text = mData.note;
			// The item is seen: it is no longer new, as a buff slot clears its item once shown.
			int id = mData.item.id;
			UserNewItemsInfo newItems = Singleton<User>.instance.newItemsInfo;
			UserNewItemsInfo.E_Type type = newItems.ItemTypeToNewItemType(mData.item.type);
			if (newItems.IsNew(type, id))
			{
				SingletonBehaviour<EventDispatcher>.instance.AddSingleCall(() =>
				{
					newItems.RemoveItem(type, id);
				}, false);
			}
		}

		/// <summary>
		/// Items are free while the character is being created; an owned one has no price.
		/// </summary>
		public override void UpdateContent()
		{
			IShopPresenter presenter = mData.presenter;
			Item item = mData.item;
			ShopPresenter.EState state = presenter.GetState();
			bool forSale = !presenter.IsOwn(item) && state != ShopPresenter.EState.Tutorial && state != ShopPresenter.EState.OrganShopTut;
			silverLabel.text = forSale && item.silverPrice > 0 ? item.silverPrice.ToString() : string.Empty;
			goldLabel.text = forSale && item.goldPrice > 0 ? item.goldPrice.ToString() : string.Empty;
			onMark.SetActive(presenter.IsDisplayed(item));
			equipedMark.SetActive(presenter.IsEquped(item));
			lockMark.SetActive(Singleton<User>.instance.IsItemLocked(item) || !item.isUnlockedInShop);
			buyButton.SetActive(forSale);
			closeButton.SetActive(presenter.GetNeedShowCloseButton() && presenter.IsOn(item));
			infoButton.SetActive(presenter.GetNeedShowSlotInfoButton());
		}

		/// <summary>
		/// A slot given up closes the popup of its item.
		/// </summary>
		public override void DisableContent()
		{
			SaveCalls.Call(OnInfoClose, this);
		}

		public void OnClick()
		{
			mData.presenter.OnSlotClick(this);
		}

		public void OnButtonClick()
		{
			mData.presenter.OnSlotButtonClick(this);
		}

		public void OnCloseClick()
		{
			mData.presenter.OnSlotCloseClick(this);
		}

		public void OnInfoClick()
		{
			SaveCalls.Call(OnInfoOpen, this);
		}
	}
}
