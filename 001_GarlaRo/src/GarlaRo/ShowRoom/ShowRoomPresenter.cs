/*
 * Drives the show room as an IShopPresenter. It groups visible clothing of the player's sex by
 * nonzero set id, tracks which set is open, and tries on or clears that set's items through
 * BaseShopOperations. The constructor builds the set dictionary once and subscribes to
 * shop-operation and user-resource changes. It then applies the starting set through the
 * activeSetId setter and sends a sets-try request to the server. Update notices are deferred
 * through EventDispatcher.AddSingleCall before OnUpdate fires; item tries and the server answer
 * are passed on as OnItemTry and OnSetsTryed. Destroy drops the User resource subscription.
 */
using System;
using System.Collections.Generic;

using GarlaRo.Navigation;
using GarlaRo.Shop;
using GarlaRo.Shop.Slots;
using winSystem;

namespace GarlaRo.ShowRoom
{
    public class ShowRoomPresenter : IShopPresenter
    {
        public event Action OnUpdate;
        public event System.Action<Item> OnItemTry;
        public event System.Action OnActiveSetIdChange;
        public event System.Action OnSetsTryed;

        /// <summary>
        /// -1 means no set is open; other values are set ids looked up in itemsToShow.
        /// </summary>
        int _activeSetId;
        ItemIcon mIconPrefab;
        BotDrawerData mUserItems;

        protected BaseShopOperations mShopOperations;
        Dictionary<int, ItemsToShowStruct> itemsToShow;
        TVShowObjectLoadingManager mLoadingManager;
        ShowRoomServerOperations mServerOperations;

        public ShowRoomPresenter(ItemIcon iconPrefab, int startingSetId, TVShowObjectLoadingManager loadingManager)
        {
            // Starting at -1 makes the later assignment of startingSetId go through the setter: -1
            // changes nothing, while any other id tries that set on.
            _activeSetId = -1;
            mIconPrefab = iconPrefab;
            mLoadingManager = loadingManager;
            mUserItems = new BotDrawerData(User.instance.playerData);
            mShopOperations = new BaseShopOperations(User.instance.playerData, mUserItems, IsTryedTab, ReopenTab);
            mShopOperations.OnNeedUpdate += OnNeedUpdate;
            mShopOperations.OnItemTry += OnItemTryCall;
            // Must be built before activeSetId is assigned below, because TryActiveSet reads
            // itemsToShow.
            itemsToShow = GetContentToShow();
            User.instance.OnResourcesChange += OnNeedUpdate;

            activeSetId = startingSetId;

            mServerOperations = new ShowRoomServerOperations();
            mServerOperations.OnItemsTryed += OnSetsTryedCall;
            mServerOperations.TrySets();
        }

        public int activeSetId
        {
            get
            {
                return _activeSetId;
            }

            private set
            {
                // Only a real change runs the rest. Going back to -1 clears tried items, and
                // opening a set tries its clothes on, before listeners hear of the change.
                if(_activeSetId != value)
                {
                    _activeSetId = value;

                    if(_activeSetId == -1)
                        UntryItems();
                    else
                        TryActiveSet();

                    SaveCalls.Call(OnActiveSetIdChange);
                }   
            }
        }

        public void Destroy()
        {
            User.instance.OnResourcesChange -= OnNeedUpdate;
        }

        void OnNeedUpdate()
        {
            // OnUpdate is raised later through the dispatcher, not from inside the shop or
            // resource callback.
            EventDispatcher.instance.AddSingleCall(OnUpdateCall);
        }

        void OnUpdateCall()
        {
            SaveCalls.Call(OnUpdate);
        }

        void OnItemTryCall(Item item)
        {
            SaveCalls.Call(OnItemTry,item);
        }

        /// <summary>
        /// Back handling: with a set open, it closes the set and returns false so the scene stays;
        /// only with no set open does it return true. E.g. set 4 open gives false and activeSetId
        /// -1, and the next call gives true.
        /// </summary>
        public bool TryCloseShop()
        {
            if(activeSetId != -1)
            {
                activeSetId = -1;
                return false;
            }

            return true;
        }

        public BotDrawerData GetUserItems()
        {
            return mUserItems;
        }

        public Dictionary<int, ItemsToShowStruct> GetItemsToShow()
        {
            return itemsToShow;
        }

        /// <summary>
        /// Keeps only visible items whose sex matches the player's and whose setId is not 0, so 0
        /// is never a key. E.g. three matching items with setId 5 and one with setId 0 give one
        /// entry, key 5, holding three items.
        /// </summary>
        Dictionary<int, ItemsToShowStruct> GetContentToShow()
        {
            Dictionary<int, ItemsToShowStruct> itemsBySetId = new Dictionary<int, ItemsToShowStruct>();
            List<Item> allCloth = global::Shop.Instance.GetAllCloth();
            bool currentGenderSex = User.instance.playerData.sex;

            for (var i = 0; i < allCloth.Count; ++i)
            {
                if (allCloth[i].visible && allCloth[i].sex == currentGenderSex)
                {
                    
                    Item cloth = allCloth[i];
                    if (cloth.setId != 0)
                        AddClothToDictionary(itemsBySetId, cloth.setId, cloth);
                }
            }
            return itemsBySetId;
        }

        public void SetActiveSet(int setId)
        {
            activeSetId = setId;
        }

        /// <summary>
        /// The first item of a set creates its entry. Every add recomputes unlockLevel over the
        /// whole list.
        /// </summary>
        void AddClothToDictionary(Dictionary<int, ItemsToShowStruct> dictionary, int styleId, Item cloth)
        {
            ItemsToShowStruct styleInfo;
            if (!dictionary.TryGetValue(styleId, out styleInfo))
            {
                styleInfo = new ItemsToShowStruct();
                styleInfo.items = new List<Item>();
                dictionary[styleId] = styleInfo;
            }
            // ItemsToShowStruct is a class, so adding to the fetched entry changes the one stored
            // in the dictionary without writing it back.
            styleInfo.items.Add(cloth);
            styleInfo.UpdateUnlockLevel();
        }

        public class ItemsToShowStruct
        {
            public int unlockLevel;
            public List<Item> items;

            /// <summary>
            /// Locked while the shop that opens at unlockLevel has not been opened by the user.
            /// </summary>
            public bool isLocked
            {
                get
                {
                    return !User.instance.IsShopOpened(Settings.GetShopIdByLevel(unlockLevel));
                }
            }

            /// <summary>
            /// Finds the lowest opening level among the shops of the set's items, with -1 as the
            /// "none yet" mark. E.g. levels 7, 3 and 5 give 3; an empty list leaves -1.
            /// </summary>
            public void UpdateUnlockLevel()
            {
                unlockLevel = -1;

                for(int i = 0; i < items.Count; i++)
                {
                    int shopId = items[i].GetShopId();
                    int level = Settings.shopsOpenLevels[shopId];

                    if(level < unlockLevel || unlockLevel == -1)
                        unlockLevel = level;
                }
            }

	        public bool IsUnlockedInShop( Item item)
	        {
		        // A null item or one the player already owns counts as unlocked; otherwise the
		        // item's own flag decides.
		        if(item == null || User.instance.playerData.HasItem(item.id))
                    return true;

                return item.isUnlockedInShop;
	        }
        }

		public Slots.SlotsContainer GetSlotContainer()
        {
            return null;
        }

		public ScrollSeparatorController GetSeparatorController()
        {
            return null;
        }

		/// <summary>
		/// The show room always reports the Buy state; GetTabIndex and GetShopId always give 0.
		/// </summary>
		public ShopPresenter.EState GetState()
        {
            return ShopPresenter.EState.Buy;
        }

		public bool GetNeedShowCloseButton()
        {
            return false;
        }

		public bool GetNeedShowSlotInfoButton()
        {
            return true;
        }

		public ItemIcon GetIconPrefab()
        {
            return mIconPrefab;
        }

		public int GetTabIndex()
        {
            return 0;
        }

		public int GetShopId()
        {
            return 0;
        }

		public void OnSlotClick( Slots.IShopSlotContent slot)
        {
            mShopOperations.OnSlotClick(slot);
        }

		public void OnSlotButtonClick( Slots.IShopSlotContent slot)
        {
            Item item = slot.GetItem();

			// A locked item opens the unlock window for its shop and stops there; only unlocked
			// items reach the shop operations.
			if(!item.isUnlockedInShop)
			{
				WinHelper.OpenUnlockShopWindow(item.GetShopId());
				return;
			}

            mShopOperations.OnSlotButtonClick(slot);
        }

		public void OnSlotCloseClick( Slots.IShopSlotContent slot)
        {
            
        }

		public bool IsOn( Item item)
        {
            return mUserItems.IsOn(item);
        }

		public bool IsOwn( Item item)
        {
            return mUserItems.HasItem(item);
        }

		public bool IsEquped( Item item)
        {
            return mUserItems.IsEquiped(item);
        }

		public bool IsDisplayed( Item item)
        {
            return mUserItems.IsDisplayed(item);
        }

		public float GetSlotIconScale()
        {
            return 1.6f;
        }

		/// <summary>
		/// Every pair compares equal.
		/// </summary>
		public int CompareItems( Item a,  Item b)
        {
            return 0;
        }

		public void UnlockItem(UnityEngine.Transform button,  Item item)
        {
            mShopOperations.UnlockItem(button, item);
        }
		
		/// <summary>
		/// Passed to BaseShopOperations as its tried-tab check.
		/// </summary>
		bool IsTryedTab()
		{
			return false;
		}
		
		/// <summary>
		/// Reopening the tab only requests the same deferred update.
		/// </summary>
		void ReopenTab()
		{
			OnNeedUpdate();
		}

        void UntryItems()
        {
            mShopOperations.ClearItems();
        }

        /// <summary>
        /// Tries on each item of the active set that the player does not have equipped. An id
        /// missing from itemsToShow tries nothing.
        /// </summary>
        void TryActiveSet()
        {
            ItemsToShowStruct itemsToTry;

            if(itemsToShow.TryGetValue(activeSetId, out itemsToTry))
            {
                for(int i = 0; i < itemsToTry.items.Count; i++)
                {
                    if(!User.instance.playerData.Equiped(itemsToTry.items[i].id))
                        mShopOperations.ItemTry(itemsToTry.items[i]);
                }
            }
        }

        /// <summary>
        /// Uses the loading manager given to the constructor.
        /// </summary>
        public void TryToRegisterLoadableObject(ILoadable obj)
        {
            mLoadingManager.TryToRegisterLoadableObject(obj);
        }

        void OnSetsTryedCall()
        {
            SaveCalls.Call(OnSetsTryed);
        }
    }
}
