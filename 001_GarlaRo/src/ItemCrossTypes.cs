using System.Collections.Generic;

/// <summary>
/// Конфликты разных видов вещей.
/// </summary>
public class ItemCrossTypes : Singleton<ItemCrossTypes>
{
    private System.Collections.Generic.Dictionary<Item.E_ItemType, Item.E_ItemType[]> _crossTypes;
    
    public ItemCrossTypes()
    {
        this._crossTypes = new System.Collections.Generic.Dictionary<Item.E_ItemType, Item.E_ItemType[]>();
    }
    
    /// <summary>
    /// Rebuilds the table from scratch. Keys of unknown type are skipped. Self-references and
    /// unknown types are dropped from each list, so key A listing [B, A, unknown] gives A → [B].
    /// </summary>
    public void ParseServerData(SimpleJSON.JSONNode a_json)
    {
        this._crossTypes.Clear();
        System.Collections.Generic.List<Item.E_ItemType> list = new System.Collections.Generic.List<Item.E_ItemType>();
        SimpleJSON.JSONClass jsonclass = a_json.AsObject;
        foreach (System.Collections.Generic.KeyValuePair<string, SimpleJSON.JSONNode> keyValuePair in jsonclass)
        {
            Item.E_ItemType e_ItemType = Item.ParseType(keyValuePair.Key);
            if (e_ItemType == default(Item.E_ItemType))
            {
                continue;
            }
            list.Clear();
            foreach (SimpleJSON.JSONNode jsonNode in keyValuePair.Value.Childs)
            {
                Item.E_ItemType e_ItemType2 = Item.ParseType(jsonNode.Value);
                if (e_ItemType2 != e_ItemType && e_ItemType2 != default(Item.E_ItemType))
                {
                    list.Add(e_ItemType2);
                }
            }
            // Dictionary.Add throws if two keys parse to the same type.
            this._crossTypes.Add(e_ItemType, list.ToArray());
        }
    }
    
    /// <summary>
    /// Конфликтуют ли два вида вещей
    /// </summary>
    public bool HasConflicts(Item.E_ItemType a_typeOne, Item.E_ItemType a_typeTwo)
    {
        if (a_typeOne == a_typeTwo)
        {
            return true;
        }
        Item.E_ItemType[] array;
        return this._crossTypes.TryGetValue(a_typeOne, out array) && ArrayHelper.Exists<Item.E_ItemType>(array, a_typeTwo);
    }
    
    /// <summary>
    /// Конфликтует ли вещь с уже одетыми вещами
    /// </summary>
    public bool HasConflicts(System.Collections.Generic.IList<Item> a_otherItems, Item a_item)
    {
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
