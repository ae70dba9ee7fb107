/*
 * Stores drop-item JSON by category and then by drop ID, and raises OnChange after changes.
 * Subclasses fill it with AddDropItemData, ClearCategory and ClearAll and then call CallOnChange
 * once. Readers enumerate with GetCategory and report pickups with PickupItem.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace DropItems
{
	public abstract class DIBaseServerData
	{
		private Dictionary<string, Dictionary<string, JSONNode>> mCategoriesJSON;

		public event Action OnChange;

		public DIBaseServerData()
		{
			mCategoriesJSON = new Dictionary<string, Dictionary<string, JSONNode>>();
		}

		/// <summary>
		/// Returns the live inner dictionary, not a copy, so enumeration must finish before that
		/// category changes. An unknown category gives an empty array.
		/// </summary>
		public IEnumerable<KeyValuePair<string, JSONNode>> GetCategory(string category)
		{
			Dictionary<string, JSONNode> itemsJSON;
			if(mCategoriesJSON.TryGetValue(category, out itemsJSON))
			{
				return itemsJSON;
			}
			return new KeyValuePair<string, JSONNode>[0];
		}

		public void PickupItem(string category, string dropID)
		{
			Dictionary<string, JSONNode> itemsJSON;
			// For an unknown category nothing happens: there is no subclass call and no OnChange.
			if(mCategoriesJSON.TryGetValue(category, out itemsJSON))
			{
				itemsJSON.Remove(dropID);
				PickupItem(dropID);
				CallOnChange();
			}
		}

		public void Reset()
		{
			// Only empties the data; unlike PickupItem it raises no OnChange.
			ClearAll();
		}

		protected abstract void PickupItem(string dropID);

		protected virtual void CallOnChange()
		{
			SaveCalls.Call(OnChange);
		}

		protected void ClearAll()
		{
			foreach(KeyValuePair<string, Dictionary<string, JSONNode>> catJSON in mCategoriesJSON)
			{
				catJSON.Value.Clear();
			}
		}

		protected void ClearCategory(string category)
		{
			Dictionary<string, JSONNode> catJSON;
			if(mCategoriesJSON.TryGetValue(category, out catJSON))
			{
				catJSON.Clear();
			}
		}

		protected void AddDropItemData(string category, string dropID, JSONNode data)
		{
			Dictionary<string, JSONNode> catJSON;
			if(!mCategoriesJSON.TryGetValue(category, out catJSON))
			{
				catJSON = new Dictionary<string, JSONNode>();
				mCategoriesJSON.Add(category, catJSON);
			}
			// Uses the indexer, so a repeated drop ID overwrites its entry instead of throwing.
			catJSON[dropID] = data;
		}
	}
}
