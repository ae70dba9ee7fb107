/*
 * Fills one row of the item popup with an icon sprite and a value text.
 */
using UnityEngine;


public class ItemDialogParam : MonoBehaviour
{
    public UISprite icon;
    public UILabel valueLabel;

    public void Show(string iconName, string value, bool saveIconSize = false)
    {
        int oldHeight = icon.height;
        icon.spriteName = iconName;

        icon.MakePixelPerfect();

        if (saveIconSize)
        {
            // Keeps the old height and scales the width to the new aspect. An old height of 40
            // with a new size of 80x60 gives 53x40.
            icon.width = (int)((float)oldHeight / icon.height * icon.width);
            icon.height = oldHeight;
        }

        valueLabel.text = value;
    }
}
