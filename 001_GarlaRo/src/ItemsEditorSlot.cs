/*
 * Parses resource data into a new Item and shows its icon in IconHolder at a fixed 200 by 200
 * scale, with no size limit.
 */
using UnityEngine;
public class ItemsEditorSlot : MonoBehaviour
{
    public GameObject IconHolder;

    public GameObject IconPrefab;

    private readonly Vector3 ICON_SCALE = new Vector3(200f, 200f, 1f);

    public ItemView SetItem(ItemResourceData itemData)
    {
        Item item = new Item();
        item.ParseResources(itemData);
        return ItemView.ShowItemIcon(item, this.IconHolder, this.IconPrefab, this.ICON_SCALE, 1, null);
    }
}
