/*
 * Shows an item's name in its assigned UI label.
 */
using UnityEngine;

public class ItemInfo : MonoBehaviour 
{
    public UILabel itemName;

    public void SetInfo(string a_name)
    {
        itemName.text = a_name;
    }
}
