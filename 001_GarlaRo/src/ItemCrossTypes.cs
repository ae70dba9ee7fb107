/*
 * Holds, for each item type, an array of the other item types it conflicts with. The table is
 * filled from server JSON and answers whether two types conflict, or whether an item conflicts
 * with the items already worn. ParseServerData replaces the whole table, and both HasConflicts
 * overloads read it.
 */
using System.Collections.Generic;

/// <summary>
/// Конфликты разных видов вещей.
/// </summary>
public class ItemCrossTypes : Singleton<ItemCrossTypes>
{
    private Dictionary<Item.E_ItemType, Item.E_ItemType[]> _crossTypes;
    
    public ItemCrossTypes()
    {
        this._crossTypes = new Dictionary<Item.E_ItemType, Item.E_ItemType[]>();
    }
    
    public void ParseServerData(SimpleJSON.JSONNode a_json)
    {
        // Rebuilds the table from scratch. Keys that parse to EIT_NONE are skipped. In each list,
        // entries that name the key's own type or parse to EIT_NONE are dropped, so a key A that
        // lists A and B stores only B.
        this._crossTypes.Clear();
        List<Item.E_ItemType> list = new List<Item.E_ItemType>();
        foreach (KeyValuePair<string, SimpleJSON.JSONNode> keyValuePair in a_json.AsObject)
        {
            Item.E_ItemType type = Item.ParseType(keyValuePair.Key);
            if (type == Item.E_ItemType.EIT_NONE)
            {
                continue;
            }
            list.Clear();
            foreach (SimpleJSON.JSONNode jsonNode in keyValuePair.Value.Childs)
            {
                Item.E_ItemType crossType = Item.ParseType(jsonNode.Value);
                if (crossType != type && crossType != Item.E_ItemType.EIT_NONE)
                {
                    list.Add(crossType);
                }
            }
            // ToArray copies the reused list, so each type keeps its own array after the list is
            // cleared for the next key.
            this._crossTypes.Add(type, list.ToArray());
        }
    }
    
    /// <summary>
    /// Конфликтуют ли два вида вещей
    /// </summary>
    public bool HasConflicts(Item.E_ItemType a_typeOne, Item.E_ItemType a_typeTwo)
    {
        if (a_typeOne == a_typeTwo)
        {
            // Two items of the same type always conflict, even when the table is empty.
            return true;
        }
        Item.E_ItemType[] crossTypes;
        // Only the first type's array is searched, so a pair conflicts only when a_typeTwo is
        // listed under a_typeOne.
        return this._crossTypes.TryGetValue(a_typeOne, out crossTypes) && ArrayHelper.Exists<Item.E_ItemType>(crossTypes, a_typeTwo);
    }
    
    /// <summary>
    /// Конфликтует ли вещь с уже одетыми вещами
    /// </summary>
    public bool HasConflicts(IList<Item> a_otherItems, Item a_item)
    {
        // Each worn item's type is passed first, so that item's own array is searched. An empty
        // worn list gives false.
        for (int i = 0; i < a_otherItems.Count; i++)
        {
            if (this.HasConflicts(a_otherItems[i].type, a_item.type))
            {
                return true;
            }
        }
        return false;
    }
}
