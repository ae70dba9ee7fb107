/*
 * Pans a target transform sideways while the player drags on this object, then lets it coast with
 * decaying momentum after release. OnPress starts or ends a drag and clears momentum, OnDrag moves
 * the target and adds to momentum, and Update applies the damped momentum once the press has
 * ended. If no target is assigned, Start uses the object tagged MainCamera.
 */
using UnityEngine;

public class DragCityCamera : MonoBehaviour
{
    public Transform target;

    private Vector3 mLastPos;

    private bool mPressed;

    public Vector3 scale = Vector3.one;

    public float momentumAmount = 35f;

    private Vector3 mMomentum = Vector3.zero;

    private void Start()
    {
        if (this.target == null)
        {
            GameObject cameraObj = GameObject.FindGameObjectWithTag("MainCamera");
            if (cameraObj != null)
            {
                this.target = cameraObj.transform;
            }
        }
    }

    private void OnPress(bool pressed)
    {
        if (base.enabled && NGUITools.GetActive(base.gameObject) && this.target != null)
        {
            this.mPressed = pressed;
            if (pressed)
            {
                this.mMomentum = Vector3.zero;
                this.mLastPos = UICamera.lastHit.point;
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (base.enabled && NGUITools.GetActive(base.gameObject) && this.target != null)
        {
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
            // Drag is inverted and scaled by screen width: a 100 pixel drag to the right on a 1000
            // pixel wide screen gives -0.254 before scale.x is applied.
            float d = -delta.x * 2.54f / Screen.width;
            this.mLastPos.x += d;
            d *= this.scale.x;
            this.mMomentum.x += d * (0.01f * this.momentumAmount) * 0.67f;
            this.target.position += new Vector3(d, 0f);
        }
    }

    private void Update()
    {
        if (this.target == null)
        {
            return;
        }
        float deltaTime = RealTime.deltaTime;
        if (this.mPressed)
        {
            // While the press lasts, momentum only decays and is not applied, so a drag that stops
            // moving leaves little coasting on release.
            NGUIMath.SpringDampen(ref this.mMomentum, 9f, deltaTime);
        }
        else if (this.mMomentum.sqrMagnitude > 0.0001f)
        {
            Vector3 offset = NGUIMath.SpringDampen(ref this.mMomentum, 9f, deltaTime);
            this.target.position += offset;
        }
    }
}
