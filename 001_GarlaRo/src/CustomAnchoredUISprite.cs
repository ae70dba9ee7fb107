/*
 * Sets a UISprite's anchors before NGUI anchoring runs: each side that has a target gets a fixed
 * absolute offset, then the normal anchoring runs and the width is held at a minimum.
 */
using UnityEngine;

public class CustomAnchoredUISprite : UISprite
{
    public int minAnchorLeft = -10;

    public int minAnchorRight = 10;

    public int minAnchorTop = 10;

    public int minAnchorBottom = -10;

    public int minimalWidth = 100;

    protected override void OnAnchor()
    {
        this.UpdateAnchor(this.leftAnchor, this.minAnchorLeft);
        this.UpdateAnchor(this.topAnchor, this.minAnchorTop);
        this.UpdateAnchor(this.rightAnchor, this.minAnchorRight);
        this.UpdateAnchor(this.bottomAnchor, this.minAnchorBottom);
        base.OnAnchor();
        // Clamped after base.OnAnchor, so an anchored width of 80 is raised to 100 with the
        // default minimalWidth.
        this.width = Mathf.Max(this.minimalWidth, this.width);
    }

    private void UpdateAnchor(UIRect.AnchorPoint anchor, int minValue)
    {
        if (anchor.target == null)
        {
            return;
        }
        // Only targeted sides are touched, and they always get minValue, overwriting any offset
        // set in the inspector.
        anchor.absolute = minValue;
    }
}
