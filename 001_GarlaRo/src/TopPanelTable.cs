using UnityEngine;

/// <summary>
/// Lays out top-panel entries by measuring each one only by its base widget, when it has one.
/// </summary>
public class TopPanelTable : UITableWithPivot
{
    protected override Bounds CalculateRelativeWidgetBounds(Transform t)
    {
        Bounds bounds;

        // Children without a top-panel component, or without a base widget, fall back to the
        // default bounds of the whole child.
        TopPanelComponent component = t.gameObject.GetComponent<TopPanelComponent>();
        if (component != null)
        {
            UIWidget widget = component.baseWidget;
            if (widget != null)
            {
                bounds = NGUIMath.CalculateRelativeWidgetBounds(t, widget.transform);
            }
            else
            {
                bounds = base.CalculateRelativeWidgetBounds(t);
            }
        }
        else
        {
            bounds = base.CalculateRelativeWidgetBounds(t);
        }

        return bounds;
    }
}
