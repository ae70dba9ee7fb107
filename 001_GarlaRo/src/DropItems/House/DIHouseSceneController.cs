/*
 * Shows the house items left for a visited friend as clickable views at scene anchor points, and
 * removes them when they are picked up or the scene unloads. Init builds the item data for the
 * "house" category and subscribes to the scene teleporter's unload event. OnFriendVisiting filters
 * that data by friend ID and creates one view per item under shuffled anchors. mActiveItems links
 * each live view to its data, so a click can pass the item to PickupItem and destroy its view.
 * Init must run first, since it creates the dictionary and item data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DropItems.House;

namespace DropItems.House
{
	public class DIHouseSceneController : MonoBehaviour 
	{
		public DIHouseItemView itemViewPrefab;
        public GameObject[] itemAddPlaces;

        /// <summary>
        /// Holds every view currently shown, keyed to the item it displays; entries leave when
        /// their view is destroyed.
        /// </summary>
        private Dictionary<DIHouseItemView, DIHouseItem> mActiveItems;
		private DICategoryItems<DIHouseItem> mItemData;
		private DIHouseItemView mClickedView;

		public void Init(DIBaseServerData serverData)
		{
			mItemData = new DICategoryItems<DIHouseItem>(serverData, "house");
            mActiveItems = new Dictionary<DIHouseItemView, DIHouseItem>();

            Singleton<SceneTeleporter>.instance.OnSceneStartUnload += OnSceneStartUnload;
		}

		/// <summary>
		/// Initializes user items
		/// </summary>
		/// <param name="friendSysID">User friend sys ID</param>
		public void OnFriendVisiting(int friendSysID)
		{
            ClearItems();
			List<GameObject> availableAddPlaces = null;
			int itemAddPlaceIndex = 0;

			foreach (DIHouseItem itemData in GetItemsForFriend(friendSysID))
			{
				// The anchor list is copied and shuffled once, and only when the friend has at
				// least one item.
				if (availableAddPlaces == null)
				{
					availableAddPlaces  = new List<GameObject>(itemAddPlaces);
					ArrayHelper.Shuffle(availableAddPlaces);
				}

				DIHouseItemView itemView = GameObjectUtils.AddChild<DIHouseItemView>(availableAddPlaces[itemAddPlaceIndex], itemViewPrefab, true, true);
				Item itemRef = Shop.Instance.GetItemById(itemData.itemID);
				itemView.SetItem(itemRef, OnItemClick);
                mActiveItems.Add(itemView, itemData);
				++itemAddPlaceIndex;

				// Wraps around so anchors are reused: with 3 anchors and 5 items the indices go 0,
				// 1, 2, 0, 1.
				if (itemAddPlaceIndex >= availableAddPlaces.Count)
				{
					itemAddPlaceIndex = 0;
				}
			}
		}

		private void OnItemClick(DIHouseItemView clickedView)
		{
			mClickedView = clickedView;
			DIHouseItem itemData = mActiveItems[mClickedView];
			mItemData.PickupItem(itemData);
            // The entry is removed before the view is destroyed, so a later ClearItems never
            // visits a destroyed view.
            mActiveItems.Remove(mClickedView);
			FreeItem(mClickedView);
		}

        private void ClearItems() 
        {
            foreach (KeyValuePair<DIHouseItemView, DIHouseItem> itemPair in mActiveItems) 
            {
                FreeItem(itemPair.Key);
            }

            // Cleared after the loop because a Dictionary cannot change while it is being
            // enumerated.
            mActiveItems.Clear();
        }

		private void FreeItem(DIBaseItemView itemView)
		{
            itemView.Clear();
			UnityEngine.Object.Destroy(itemView.gameObject);
		}

		/// <summary>
		/// Gets items for friend
		/// </summary>
		/// <returns>The items for friend.</returns>
		/// <param name="friendSysID">Friend sys ID</param>
		private IEnumerable<DIHouseItem> GetItemsForFriend(int friendSysID)
		{
			// Lazy iterator: filtering happens while OnFriendVisiting enumerates it, and nothing
			// is yielded when there is no item data.
			if (mItemData.hasItems)
			{
				foreach (DIHouseItem item in mItemData.items)
				{
					if (item.friendSysID == friendSysID)
					{
						yield return item;
					}
				}
			}
		}

        private void OnSceneStartUnload() 
        {
            // Unsubscribing first makes this handler run once per Init.
            Singleton<SceneTeleporter>.instance.OnSceneStartUnload -= OnSceneStartUnload;

            mItemData.Dispose();
            ClearItems();
        }
	}
}
