/*
 * Fronts the try-on state: a TryedItems object for the items being tried and a ShowRoomSetsTry
 * object for tried showroom sets. The constructor forwards TryedItems.OnUpdate to this class's
 * OnUpdate through OnUpdateCall, so listeners here hear every update of the tried items, including
 * the one ClearTriedItems raises. The getters turn stored ids into shop items and read buff
 * counts. They fall back to zero or an empty list when nothing is stored.
 */
using System.Collections.Generic;

namespace ItemsTrySystem
{
    using System;
    
    public class ItemsTryFasade
    {
        private ShowRoomSetsTry showRoomSetsTry;
        public ItemsTryFasade()
        {
            this.tryedItems = new TryedItems();
            this.tryedItems.OnUpdate += this.OnUpdateCall;
            this.showRoomSetsTry = new ShowRoomSetsTry();
        }
        
        public event System.Action OnUpdate;
        
        public TryedItems tryedItems { get; private set; }
        
        public void TryedItemsCallOnUpdate()
        {
            // Invokes the tried items' own OnUpdate delegate, which reaches this class's OnUpdate
            // through the forwarding set up in the constructor.
            SaveCalls.Call(this.tryedItems.OnUpdate);
        }
        
        public void ClearTriedItems()
        {
            this.tryedItems.Clear();
            this.TryedItemsCallOnUpdate();
        }
        
        public void ParseTryedItems(SimpleJSON.JSONNode json)
        {
            this.tryedItems.Parse(json);
        }
        
        public void ParseTrySets(SimpleJSON.JSONNode json)
        {
            this.showRoomSetsTry.Parse(json);
        }
        
        public List<Item> GetTryedClothes()
        {
            List<Item> list = new List<Item>();
            // Ids are resolved in stored order, and any id for which the shop returns no cloth is
            // skipped, so the list can be shorter than the id array. GetTryedOrgans does the same
            // with organs.
            for (int i = 0; i < this.tryedItems.tryedItemsIds.Length; i++)
            {
                Item clothById = Shop.Instance.GetClothById(this.tryedItems.tryedItemsIds[i]);
                if (clothById != null)
                {
                    list.Add(clothById);
                }
            }
            return list;
        }
        
        public List<Item> GetTryedOrgans()
        {
            List<Item> list = new List<Item>();
            for (int i = 0; i < this.tryedItems.tryedItemsIds.Length; i++)
            {
                Item organById = Shop.Instance.GetOrganById(this.tryedItems.tryedItemsIds[i]);
                if (organById != null)
                {
                    list.Add(organById);
                }
            }
            return list;
        }
        public int getTryedColorBuffCount(int colorId)
        {
            // A color id with no stored count gives 0, and the style lookup below works the same
            // way.
            if (this.tryedItems.colorBuffs.ContainsKey(colorId))
            {
                return this.tryedItems.colorBuffs[colorId];
            }
            return 0;
        }
        
        public int getTryedStyleBuffCount(int styleId)
        {
            if (this.tryedItems.styleBuffs.ContainsKey(styleId))
            {
                return this.tryedItems.styleBuffs[styleId];
            }
            return 0;
        }
        
        public bool isTryedStyleBuffEmpty()
        {
            return this.tryedItems.styleBuffs.Count == 0;
        }
        
        public List<User.setBuff_t> GetTryedItemBuff(int ItemId)
        {
            List<User.setBuff_t> result;
            if(this.tryedItems.setBuffs.TryGetValue(ItemId, out result))
            { 
			return result;
            }
            // A missing item gets a new empty list on each call, while a found item returns the
            // stored list itself, so changes to that list reach the tried items.
            return new List<User.setBuff_t>();
        }
        
        public void Reset()
        {
            // Unlike ClearTriedItems, this clears both stores without raising OnUpdate.
            this.tryedItems.Clear();
            this.showRoomSetsTry.Clear();
        }
        
        public TryedItems GetTryedSetData(int setId)
        {
            return this.showRoomSetsTry.GetTryedSetData(setId);
        }
        
        private void OnUpdateCall()
        {
            SaveCalls.Call(this.OnUpdate);
        }
    }
}
