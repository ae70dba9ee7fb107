/*
 * A container variant for raw items taken from storage. Every stored raw item gets a slot, with no
 * filtering, and the slots can show a hint popup at a given position.
 */
using System.Collections.Generic;

using UnityEngine;


    public class BuffSlotRawContainer : BuffSlotTypeContainer
    {
        public RawSlotHint slotHint;

        /// <summary>
        /// Unlike the base, this applies no isNeedShow or player-level filter and passes the hint
        /// callbacks into each slot.
        /// </summary>
        protected override void FillSlots(List<Item> buffDatas)
        {
            foreach (Item data in buffDatas)
            {
                var slot = GameObjectUtils.AddChild<BaseBuffShopSlot>(slotContainer, slotPrefab, true, true);
                slot.gameObject.name = data.id.ToString();
                slot.Init(
                    new RawSlotData(data, ShowHint, HideHint));
                m_Slots.Add(slot);

                onAddSlot(slot);
            }
        }

        /// <summary>
        /// Ignores isShop and always lists the raw-item keys from the user's storage; a null result
        /// gives an empty list.
        /// </summary>
        protected override List<Item> getAllItems(bool isShop)
        {
            List<Item> all = new List<Item>();
            var rawsToShow = Singleton<User>.instance.GetItemsFromStorageByType(Item.E_ItemType.EIT_RAW);
            if (rawsToShow != null)
            {
                foreach (var slot in rawsToShow)
                {
                    all.Add(slot.Key);
                }
            }
            return all;
        }

        protected override bool isNeedShow(Item inData)
        {
            return true;
        }

        /// <summary>
        /// Moves the hint to the world position supplied by the slot before showing it for that
        /// item.
        /// </summary>
        private void ShowHint(Vector3 position, Item item)
        {
            slotHint.transform.position = position;
            slotHint.gameObject.SetActive(true);
            slotHint.Show(item);
        }

        private void HideHint()
        {
            slotHint.gameObject.SetActive(false);
        }
    }
