using UnityEngine;

/// <summary>
/// Reports world corners from customWidth and customHeight instead of the widget size, so hit areas
/// and bounds can differ from what is drawn.
/// </summary>
public class NGUICustomBoundsSprite : UISprite
{
    public float customWidth;

    public float customHeight;

    public override Vector3[] worldCorners
    {
        get
        {
            Vector2 vector = this.pivotOffset;
            // The pivot offset places the custom rect; for example, a centred pivot with width 100
            // spans -50 to 50.
            float num = -vector.x * this.customWidth;
            float num2 = -vector.y * this.customHeight;
            float num3 = num + this.customWidth;
            float num4 = num2 + this.customHeight;
            Transform cachedTransform = base.cachedTransform;
            this.mCorners[0] = cachedTransform.TransformPoint(num, num2, 0f);
            this.mCorners[1] = cachedTransform.TransformPoint(num, num4, 0f);
            this.mCorners[2] = cachedTransform.TransformPoint(num3, num4, 0f);
            this.mCorners[3] = cachedTransform.TransformPoint(num3, num2, 0f);
            return this.mCorners;
        }
    }
}
