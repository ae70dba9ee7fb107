using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Slots
{
	/// <summary>
	/// What one slot of a list shows.
	/// </summary>
	public abstract class BaseSlotData
	{
	}

	/// <summary>
	/// One slot of a list, made from the list's prefab and given new data as the list changes.
	/// </summary>
	public abstract class BaseSlotContent : MonoBehaviour
	{
		public abstract void SetData(BaseSlotData a_data);

		/// <summary>
		/// Shows the state of the slot's data as it is now.
		/// </summary>
		public abstract void UpdateContent();

		/// <summary>
		/// After the list has laid its slots out.
		/// </summary>
		public virtual void OnContentUpdated()
		{
		}

		/// <summary>
		/// The slot is left over: it is hidden until the list needs it again.
		/// </summary>
		public virtual void DisableContent()
		{
		}
	}

	/// <summary>
	/// A slot that shows a shop's item.
	/// </summary>
	public interface IShopSlotContent
	{
		Item GetItem();
	}

	/// <summary>
	/// A list of slots made from one prefab: a slot for each data, one after another at the
	/// offsets; the slots left over are disabled and hidden.
	/// </summary>
	public abstract class SlotsContainer : MonoBehaviour
	{
		protected float mXofffset;
		protected float mYofffset;
		protected readonly List<BaseSlotContent> mSlots = new List<BaseSlotContent>();

		/// <summary>
		/// The slots in use, in order.
		/// </summary>
		public List<BaseSlotContent> activeSlots
		{
			get { return mSlots.FindAll(s => s.gameObject.activeSelf); }
		}

		protected abstract BaseSlotContent prefab { get; }

		protected virtual void Awake()
		{
			InitOffset();
		}

		/// <summary>
		/// A row by default.
		/// </summary>
		protected virtual void InitOffset()
		{
			mXofffset = 160f;
			mYofffset = 0f;
		}

		public void SetData(IList<BaseSlotData> a_data)
		{
			for (int i = 0; i < a_data.Count; i++)
			{
				if (i == mSlots.Count)
				{
					mSlots.Add(gameObject.AddChild(prefab));
					OnSlotCreated(mSlots[i]);
				}
				mSlots[i].gameObject.SetActive(true);
				mSlots[i].SetData(a_data[i]);
			}
			for (int i = a_data.Count; i < mSlots.Count; i++)
			{
				mSlots[i].DisableContent();
				mSlots[i].gameObject.SetActive(false);
			}
			UpdateSlots();
			RepositionSlots();
			activeSlots.ForEach(s => s.OnContentUpdated());
		}

		public void UpdateSlots()
		{
			activeSlots.ForEach(s => s.UpdateContent());
		}

		protected virtual void OnSlotCreated(BaseSlotContent a_slot)
		{
		}

		/// <summary>
		/// Slot i goes i offsets right and down from the first.
		/// </summary>
		protected virtual void RepositionSlots()
		{
			List<BaseSlotContent> slots = activeSlots;
			for (int i = 0; i < slots.Count; i++)
			{
				slots[i].transform.localPosition = new Vector3(i * mXofffset, -i * mYofffset, 0f);
			}
		}
	}

	/// <summary>
	/// What a shop's slot shows: an item, as the presenter sees it, with a note (the level a locked
	/// item opens at).
	/// </summary>
	public class ShopSlotData : BaseSlotData
	{
		public readonly IShopPresenter presenter;
		public readonly Item item;
		public readonly string note;

		public ShopSlotData(IShopPresenter a_presenter, Item a_item, string a_note)
		{
			presenter = a_presenter;
			item = a_item;
			note = a_note;
		}
	}

	/// <summary>
	/// A list of a shop's items, in the presenter's order. A slot's info button shows the item's
	/// popup.
	/// </summary>
	public class SlotContainer : SlotsContainer
	{
		public ShopSlotContent slotPrefab;
		public ItemDialog itemDialog;

		private IShopPresenter mPresenter;

		protected override BaseSlotContent prefab
		{
			get { return slotPrefab; }
		}

		public void Init(IShopPresenter a_presenter)
		{
			mPresenter = a_presenter;
		}

		public void Fill(List<Item> a_items)
		{
			IEnumerable<Item> sorted = a_items.OrderBy(i => i, Comparer<Item>.Create(mPresenter.CompareItems));
			SetData(sorted.Select(i => (BaseSlotData)CreateData(mPresenter, i)).ToList());
		}

		protected virtual ShopSlotData CreateData(IShopPresenter a_presenter, Item a_item)
		{
			return new ShopSlotData(a_presenter, a_item, Singleton<User>.instance.IsItemLocked(a_item) ? a_item.level.ToString() : string.Empty);
		}

		protected override void OnSlotCreated(BaseSlotContent a_slot)
		{
			ShopSlotContent slot = (ShopSlotContent)a_slot;
			slot.OnInfoOpen += infoOpenClick;
			slot.OnInfoClose += infoCloseClick;
		}

		protected virtual void infoOpenClick(ShopSlotContent a_slot)
		{
			itemDialog.Show(a_slot.transform.position, a_slot.GetItem());
		}

		protected virtual void infoCloseClick(ShopSlotContent a_slot)
		{
			itemDialog.ForceClose();
		}
	}
}
