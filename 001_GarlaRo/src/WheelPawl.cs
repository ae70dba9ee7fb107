/*
 * Swings the pawl against the wheel's pins. Each LateUpdate it finds where the wheel sits within
 * one pin spacing and maps that onto an eased sticker angle inside the active range. It then eases
 * the pawl toward that angle. editorUpdate must have run first to derive the pin spacing and both
 * deltas.
 */
using System;
using UnityEngine;

public class WheelPawl : EditorUpdatable
{
    public WheelSectors  Sectors;
    public RotationPoint Start;
    public RotationPoint End;
    public float StartAngleOffset;
    private const float TWEEN_SPEED = 0.3f;

    private float        m_PinsAngle;
    private float        m_ActiveDelta;
    private float        m_StickerDelta;

    [Serializable]
    public class RotationPoint
    {
        public float WheelAngle;
        public float StickerAngle;
    }

    protected override void editorUpdate()
    {
        // Angle between pins; for example, 12 sectors give 30 degrees.
        m_PinsAngle    = 360.0f / Sectors.SectorNum;
        m_ActiveDelta  = End.WheelAngle   - Start.WheelAngle;
        m_StickerDelta = End.StickerAngle - Start.StickerAngle;
    }

    void LateUpdate () {
        // Position within the current pin spacing. With 30-degree spacing, a wheel at 95 degrees
        // and no offset gives 5.
        float curAngle  = (getRotation(Sectors.transform) + StartAngleOffset) % m_PinsAngle;
        float newAngle  = Start.StickerAngle;
        if (inDiapason(curAngle, Start.WheelAngle, m_ActiveDelta))
        {
            // Example: Start 0, End 10 and curAngle 5 give progress 0.5, which the quarter sine
            // eases to about 0.707. A sticker delta of -20 then adds about -14.1 degrees. Outside
            // the range the pawl rests at Start.StickerAngle.
            float progress  = (curAngle - Start.WheelAngle) / m_ActiveDelta;
            progress        = Mathf.Sin(progress * Mathf.PI * 0.5f);
            newAngle        = newAngle + (progress * m_StickerDelta);
        }

        float oldAngle = getRotation(transform);

        // Differences under 0.01 degrees are ignored to avoid endless tiny corrections.
        if(Mathf.Abs(newAngle - oldAngle) < 0.01f)
        {
            return;
        }
        // Each frame moves 30 percent of the remaining angle, taking the short way round.
        float newRotation = Mathf.LerpAngle(oldAngle, newAngle, TWEEN_SPEED);
        transform.localRotation = Quaternion.Euler(0f, 0f, newRotation);
    }

    private float getRotation(Transform t)
    {
        return t.localRotation.eulerAngles.z;
    }

    /// <summary>
    /// Works for either sign of delta, so End may lie before Start.
    /// </summary>
    private bool inDiapason(float p, float start, float delta)
    {
        if (delta < 0f)
            return (p <= start) && (p >= start + delta);

        return (p >= start) && (p <= start + delta);
    }
}
