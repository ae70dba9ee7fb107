/*
 * Returns the consumables of one item type, either from the user's storage or from the shop. Shop
 * items marked not visible are left out.
 */
using System.Collections.Generic;


    public class BuffItemGetter
    {
        public static List<Consumable> getAllItems(bool isShop, Item.E_ItemType type)
        {
            if (isShop)
            {
                return getAllItemsForShop(type);
            }

            return getAllItemsForStorage(type);
        }

        private static List<Consumable> getAllItemsForStorage(Item.E_ItemType type)
        {
            List<Consumable> all = new List<Consumable>();

            // Storage is read as key-value pairs, and only the keys are kept as the item list. A
            // null result gives an empty list.
            var inventoryItemsByType = Singleton<User>.instance.GetItemsFromStorageByType(type);
            if (inventoryItemsByType == null)
                return all;
            foreach (var slot in inventoryItemsByType)
            {
                all.Add(slot.Key);
            }

            return all;
        }

        /// <summary>
        /// Invisible items are gathered first and removed afterwards, because removing inside the
        /// foreach would throw. The list returned is the same list object the shop call returned.
        /// </summary>
        private static List<Consumable> getAllItemsForShop(Item.E_ItemType type)
        {
            var all = Shop.Instance.GetConsumableByType(type);
            var toRemove = new List<Consumable>();
            foreach (var consumable in all)
            {
                if (!consumable.visible)
                {
                    toRemove.Add(consumable);
                }
            }

            foreach (var itemToRemove in toRemove)
            {
                all.Remove(itemToRemove);
            }

            return all;
        }
    }
