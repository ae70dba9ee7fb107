/*
 * Mirrors one server category as typed items keyed by drop ID. It rebuilds them when the server
 * raises OnChange and the key set differs, then raises its own OnChange. Dispose must be called to
 * unhook the handler from the server's event.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace DropItems
{
	public class DICategoryItems<TItem> : IDisposable where TItem : DIItem, new()
	{
		private readonly string mCategory;
		private DIBaseServerData mServerData;
		private Dictionary<string, TItem> mItems; // {dropID=,item=}

		public event Action OnChange;

		public DICategoryItems(DIBaseServerData serverData, string category)
		{
			mServerData = serverData;
			mServerData.OnChange += OnChangeHandler;
			mCategory = category;
			// mItems is still null here, so IsSameItems returns false and the first build always
			// runs.
			OnChangeHandler();
		}

		public void Dispose()
		{
			mServerData.OnChange -= OnChangeHandler;
			mServerData = null;
		}

		public IEnumerable<TItem> items
		{
			get
			{ 
				return mItems.Values;
			}
		}

		public bool hasItems
		{
			get
			{
				return mItems.Count > 0;
			}
		}

		public void PickupItem(TItem item)
		{
			// Removes the item locally first. The server's PickupItem then raises OnChange,
			// IsSameItems sees the same key set on both sides, and the handler returns without a
			// rebuild.
			mItems.Remove(item.dropID);
			mServerData.PickupItem(mCategory, item.dropID);
			SaveCalls.Call(OnChange);
		}

		private void OnChangeHandler()
		{
			if(IsSameItems())
			{
				return;
			}
			if(mItems == null)
			{
				mItems = new Dictionary<string, TItem>();
			}
			else
			{
				mItems.Clear();
			}
			
			IEnumerable<KeyValuePair<string, JSONNode>> categoryJSON = mServerData.GetCategory(mCategory);
			foreach(KeyValuePair<string, JSONNode> item in categoryJSON)
			{
				TItem dropItem = new TItem();
				dropItem.Parse(item.Key, item.Value);
				mItems.Add(item.Key, dropItem);
			}
			SaveCalls.Call(OnChange);
		}

		/// <summary>
		/// Compares drop-ID keys only, so changed JSON under an unchanged key is not detected. For
		/// example, server {a,b} against items {a,b,c} ends with 2 ≠ 3 and returns false, and
		/// server {a,b,c,d} against {a,b,c} stops early at the fourth key.
		/// </summary>
		private bool IsSameItems()
		{
			if(mItems == null)
			{
				return false;
			}
			int itemsCount = 0;
			IEnumerable<KeyValuePair<string, JSONNode>> categoryJSON = mServerData.GetCategory(mCategory);
			foreach(KeyValuePair<string, JSONNode> item in categoryJSON)
			{
				++itemsCount;
				if(itemsCount > mItems.Count)
				{
					return false;
				}
				if(!mItems.ContainsKey(item.Key))
				{
					return false;
				}
			}
			return itemsCount == mItems.Count;
		}
	}
}
