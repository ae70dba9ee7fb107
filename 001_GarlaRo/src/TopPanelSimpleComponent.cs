/*
 * Adds the value label and icon shared by single-widget top-panel resource entries.
 */
using UnityEngine;

public abstract class TopPanelSimpleComponent : TopPanelResourceComponent
{
    public UILabel valueLabel;
    public UISprite icon;
}
