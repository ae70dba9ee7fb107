/*
 * UISprite whose reported world corners come from customWidth and customHeight instead of its
 * drawn size, positioned by its pivot.
 */
using UnityEngine;

public class NGUICustomBoundsSprite : UISprite
{
    public float customWidth;

    public float customHeight;

    public override Vector3[] worldCorners
    {
        get
        {
            Vector2 offset = this.pivotOffset;
            // The pivot sets the local origin: a center pivot of (0.5, 0.5) with customWidth 200
            // gives left -100 and right 100.
            float left = -offset.x * this.customWidth;
            float bottom = -offset.y * this.customHeight;
            float right = left + this.customWidth;
            float top = bottom + this.customHeight;
            Transform cachedTransform = base.cachedTransform;
            // Corners are filled in the order bottom-left, top-left, top-right, bottom-right, in
            // world space.
            this.mCorners[0] = cachedTransform.TransformPoint(left, bottom, 0f);
            this.mCorners[1] = cachedTransform.TransformPoint(left, top, 0f);
            this.mCorners[2] = cachedTransform.TransformPoint(right, top, 0f);
            this.mCorners[3] = cachedTransform.TransformPoint(right, bottom, 0f);
            return this.mCorners;
        }
    }
}
