/*
 * Server data for tests. It fills "show" and "house" with IDs drawn from ITEM_IDS, uses each item
 * ID as its own drop ID with a playerSysID of 1, and sends nothing on pickup. It counts OnChange
 * notifications in onChangeCount.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace DropItems.Test
{
	public class DITestServerData : DIBaseServerData
	{
		private static readonly int[] ITEM_IDS = new []
		{
			495,
			37,
			38,
			1079,
			1078,
			1611,
			1612,
			127,
			135,
			136,
			137,
			138,
			139,
			1120
		};

		private int mOnChangeCount;

		public DITestServerData()
		{
		}

		public int onChangeCount
		{
			get
			{
				return mOnChangeCount;
			}
		}

		protected override void PickupItem(string dropID)
		{
			// nothing
		}

		public void GenerateRandomItems(int count)
		{
			Dictionary<string, int[]> catsIDs = new Dictionary<string, int[]>();
			catsIDs.Add("show", GenerateIDs(count));
			catsIDs.Add("house", GenerateIDs(count));
			SetTestItems(catsIDs);
		}

		public int GetRandomTestID()
		{
			int arrIdx = UnityEngine.Random.Range(0, ITEM_IDS.Length);
			return ITEM_IDS[arrIdx];
		}

		/// <summary>
		/// Draws again until the ID is not yet in the array, so the IDs within one call are
		/// distinct. count must not exceed ITEM_IDS.Length, which is 14.
		/// </summary>
		private int[] GenerateIDs(int count)
		{
			int[] items = new int[count];
			for(int i = 0; i < count; ++i)
			{
				int rndItemID;
				do
				{
					rndItemID = ITEM_IDS[UnityEngine.Random.Range(0, ITEM_IDS.Length)];
				}
				while(Array.Exists(items, (itemID) => itemID == rndItemID));
				items[i] = rndItemID;
			}
			return items;
		}
		
		public void SetTestItems(Dictionary<string, int[]> catIDs)
		{
			// Empties existing categories but keeps them. A repeated ID in one category overwrites
			// its entry, since the drop ID is the item ID. One OnChange is raised after all the
			// adds.
			ClearAll();
			foreach(KeyValuePair<string, int[]> categoryIDs in catIDs)
			{
				int[] itemIDs = categoryIDs.Value;
				for(int i = 0, max = itemIDs.Length; i < max; ++i)
				{
					AddTestItem(categoryIDs.Key, itemIDs[i].ToString(), itemIDs[i]);
				}
			}
			CallOnChange();
		}

		protected override void CallOnChange()
		{
			++mOnChangeCount;
			base.CallOnChange();
		}

		private void AddTestItem(string category, string dropID, int itemID)
		{
			JSONClass jItemData = new JSONClass();
			jItemData.Add("itemID", itemID.ToString());
			jItemData.Add("playerSysID", "1");

			AddDropItemData(category, dropID, jItemData);
		}
	}
}
