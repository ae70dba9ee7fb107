/*
 * Floating label that shows a resource icon and a signed amount when a top-panel value changes. It
 * can start after a delay expressed as a fraction of the position tween's duration. It raises
 * OnComplete when the base fly animation finishes.
 */
using UnityEngine;
using System;

public class TopPanelFlyLabel : FlyLabel, ITopPanelChangeAnimation
{
    private static readonly Color POSITIVE_COLOR = new Color32(115, 233, 0, 255);
    private static readonly Color NEGATIVE_COLOR = Color.red;

    public ResourceIconDrawer iconDrawer;
    public TweenScale scaleTweener;

    public event Action<ITopPanelChangeAnimation> OnComplete;

    private int mValue;

    public float animProgress { get { return posTweener.tweenFactor; } }

    public void Animate(UserResource data, int value, float a_percentDelay)
    {
        mValue = value;

        iconDrawer.ShowData(data, label.depth, null);

        // A zero change shows only the icon. Positive amounts get a "+" prefix and the green
        // colour, and negative amounts already carry their minus sign.
        if (mValue == 0)
        {
            label.enabled = false;
        }
        else
        {
            label.enabled = true;
            if (mValue >= 0)
            {
                label.text = "+" + value;
                label.color = POSITIVE_COLOR;
            }
            else
            {
                label.text = value.ToString();
                label.color = NEGATIVE_COLOR;
            }
        }

        if (Mathf.Approximately(a_percentDelay, 0f))
        {
            StartAnimation();
        }
        else
        {
            // The delay is a fraction of the tween length. For example, 0.25 with a 2-second tween
            // waits 0.5 seconds.
            float delay = a_percentDelay * posTweener.duration;
            Singleton<Timer>.instance.AddDelayCall(StartAnimation, delay);
        }
    }

    private void StartAnimation()
    {
        Animate(mValue > 0, label.text, OnCompleteCallback);
    }

    private void OnCompleteCallback()
    {
        OnComplete.Call(this);
    }

    protected override void Init()
    {
        base.Init();
        AddTweener(scaleTweener);
    }

    protected override void Clear()
    {
        // Any still-pending delayed start is cancelled, so a cleared label never starts animating
        // later.
        Singleton<Timer>.instance.Remove(StartAnimation);
        base.Clear();
    }
}
