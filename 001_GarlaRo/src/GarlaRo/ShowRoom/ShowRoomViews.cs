using System.Collections.Generic;
using System.Linq;
using botDrawerSystem;
using Slots;
using UnityEngine;

namespace GarlaRo.ShowRoom
{
	/// <summary>
	/// The show room's screen: the sets' list, the item popup and the hint shown while nothing
	/// happens.
	/// </summary>
	public class ShowRoomViewsController : MonoBehaviour
	{
		public ShowRoomSlotsViewController slotsController;
		public ShowRoomNoActionHint noActionHint;
		public ItemDialog itemInfoDialog;

		private ShowRoomPresenter mPresenter;

		public void Init(ShowRoomPresenter a_presenter)
		{
			mPresenter = a_presenter;
			itemInfoDialog.Init(slotsController.scrollView);
			slotsController.Init(a_presenter, itemInfoDialog);
			mPresenter.OnActiveSetIdChange += slotsController.OnActiveSetChange;
			mPresenter.OnUpdate += slotsController.UpdateSlots;
			noActionHint.Init(a_presenter, slotsController);
		}

		/// <summary>
		/// Lets go of the presenter as the scene goes.
		/// </summary>
		new public void Destroy()
		{
			mPresenter.OnActiveSetIdChange -= slotsController.OnActiveSetChange;
			mPresenter.OnUpdate -= slotsController.UpdateSlots;
			itemInfoDialog.ForceClose();
		}
	}

	/// <summary>
	/// The sets side by side in the scrolled list, by set id; the open one is wider and grows to its
	/// width when it opens.
	/// </summary>
	public class ShowRoomSlotsViewController : SlotsContainer
	{
		public ShowRoomSlot slotPrefab;
		public UIScrollView scrollView;

		protected override BaseSlotContent prefab
		{
			get { return slotPrefab; }
		}

		private IEnumerable<ShowRoomSlot> slots
		{
			get { return activeSlots.Cast<ShowRoomSlot>(); }
		}

		public void Init(ShowRoomPresenter a_presenter, ItemDialog a_itemInfoDialog)
		{
			SetData(a_presenter.GetItemsToShow().OrderBy(s => s.Key).Select(s => (BaseSlotData)new ShowRoomSlotData(s.Key, s.Value, a_presenter, a_itemInfoDialog)).ToList());
		}

		public void OnActiveSetChange()
		{
			RepositionSlots();
			ShowRoomSlot opened = slots.FirstOrDefault(s => s.IsActive());
			if (opened != null)
			{
				TweenWidth tween = opened.GetWidthTweener();
				tween.from = opened.GetClosedWidht();
				tween.to = opened.GetOpenedWidth();
				tween.SetOnFinished(() =>
				{
					opened.UpdatePanelAnchors();
					opened.OnAnimationEnd();
				});
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}

		/// <summary>
		/// The slot nearest the middle of the list's view; null when there are no sets.
		/// </summary>
		public ShowRoomSlot GetSlotInCenter()
		{
			float middle = scrollView.transform.position.x;
			return slots.OrderBy(s => Mathf.Abs(s.hintRoot.position.x - middle)).FirstOrDefault();
		}

		protected override void RepositionSlots()
		{
			float x = 0f;
			foreach (ShowRoomSlot slot in slots)
			{
				slot.transform.localPosition = new Vector3(x, 0f, 0f);
				x += slot.IsActive() ? slot.GetOpenedWidth() : slot.GetClosedWidht();
			}
		}
	}

	/// <summary>
	/// A set of the show room: its id and items, and the presenter and item popup of the list.
	/// </summary>
	public class ShowRoomSlotData : BaseSlotData
	{
		public readonly int setId;
		public readonly ShowRoomPresenter.ItemsToShowStruct itemsData;
		public readonly ShowRoomPresenter presenter;
		public readonly ItemDialog itemInfoDialog;

		public ShowRoomSlotData(int a_setId, ShowRoomPresenter.ItemsToShowStruct a_itemsData, ShowRoomPresenter a_presenter, ItemDialog a_itemInfoDialog)
		{
			setId = a_setId;
			itemsData = a_itemsData;
			presenter = a_presenter;
			itemInfoDialog = a_itemInfoDialog;
		}
	}

	/// <summary>
	/// A set's heading: its icon, how many of its items the player owns, and its lock.
	/// </summary>
	public class ShowRoomSlotMainView : MonoBehaviour
	{
		public UISprite setIcon;
		public UILabel countLabel;
		public GameObject lockMark;

		public void SetData(int a_setId, int a_ownCount, int a_count, bool a_isLocked)
		{
			setIcon.spriteName = global::Shop.Instance.GetSetById(a_setId).icon;
			UpdateData(a_ownCount, a_count, a_isLocked);
		}

		public void UpdateData(int a_ownCount, int a_count, bool a_isLocked)
		{
			countLabel.text = a_ownCount + "/" + a_count;
			lockMark.SetActive(a_isLocked);
		}
	}

	/// <summary>
	/// What a set's bottom view draws with: the character and the width tween of the opened view.
	/// </summary>
	public class ShowRoomBotViewData : MonoBehaviour
	{
		public PlayerBotDrawer botDrawer;
		public TweenWidth widthTweener;
	}

	/// <summary>
	/// The bottom of a set's slot, open or closed: the character in the set, and the level that
	/// opens a locked set. Only the view of the slot's state shows.
	/// </summary>
	public abstract class ShowRoomSlotBaseBotView : MonoBehaviour
	{
		public ShowRoomBotViewData data;
		public int targetWidth;
		public UILabel levelLabel;
		public GameObject lockMark;

		public void Close()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// The slot is given up: nothing is drawn.
		/// </summary>
		public void Disable()
		{
			Close();
			data.botDrawer.BindPlayer(new Player());
		}

		public virtual void OnAnimationEnd()
		{
		}

		public virtual void SetItems(List<Item> a_items, BotDrawerData a_userItems, int a_unlockLevel, bool a_isLocked)
		{
			gameObject.SetActive(true);
			levelLabel.text = a_isLocked ? a_unlockLevel.ToString() : string.Empty;
			lockMark.SetActive(a_isLocked);
			UpdateView(a_items, a_userItems);
		}

		public abstract void UpdateView(List<Item> a_items, BotDrawerData a_userItems);
	}

	/// <summary>
	/// A closed set: the player drawn in the whole set, with the colour and style bonuses that
	/// trying the set on gives.
	/// </summary>
	public class ShowRoomSlotClosedBotView : ShowRoomSlotBaseBotView
	{
		public UILabel colorsLabel;
		public UILabel stylesLabel;

		public override void UpdateView(List<Item> a_items, BotDrawerData a_userItems)
		{
			BotDrawerData look = new BotDrawerData(Singleton<User>.instance.playerData);
			a_items.ForEach(look.TryItem);
			data.botDrawer.BindPlayer(look.GetBot());
		}

		/// <summary>
		/// Nothing until the sets' try data has come.
		/// </summary>
		public void DrawStats(int a_setId)
		{
			ItemsTrySystem.TryedItems tryed = Singleton<User>.instance.itemsTry.GetTryedSetData(a_setId);
			colorsLabel.text = tryed == null ? string.Empty : tryed.colorBuffs.Values.Sum().ToString();
			stylesLabel.text = tryed == null ? string.Empty : tryed.styleBuffs.Values.Sum().ToString();
		}
	}

	/// <summary>
	/// The open set: the player tries the whole set on, and its items are listed; a tap on one puts
	/// it on or takes it off, its button buys it. The items show once the slot has grown.
	/// </summary>
	public class ShowRoomSlotOpenedBotView : ShowRoomSlotBaseBotView
	{
		public SlotContainer itemSlots;

		private BotDrawerData mUserItems;

		public void Init(ShowRoomPresenter a_presenter, ItemDialog a_itemInfoDialog)
		{
			itemSlots.Init(a_presenter);
			itemSlots.itemDialog = a_itemInfoDialog;
		}

		public override void SetItems(List<Item> a_items, BotDrawerData a_userItems, int a_unlockLevel, bool a_isLocked)
		{
			mUserItems = a_userItems;
			a_userItems.ClearTryed();
			a_items.ForEach(a_userItems.TryItem);
			itemSlots.gameObject.SetActive(false);
			itemSlots.Fill(a_items);
			base.SetItems(a_items, a_userItems, a_unlockLevel, a_isLocked);
		}

		public override void OnAnimationEnd()
		{
			itemSlots.gameObject.SetActive(true);
		}

		public override void UpdateView(List<Item> a_items, BotDrawerData a_userItems)
		{
			itemSlots.UpdateSlots();
			data.botDrawer.BindPlayer(a_userItems.GetBot());
		}

		public void UpdateBotSelection(Item a_item)
		{
			UpdateView(null, mUserItems);
		}
	}
}
