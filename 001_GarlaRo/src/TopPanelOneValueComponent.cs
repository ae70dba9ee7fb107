/*
 * Base for top-panel entries that show a single numeric resource. Subclasses name the resource
 * type and its real value. Updates pulse when the value grows and toggle a sale marker.
 */
using UnityEngine;

public abstract class TopPanelOneValueComponent : TopPanelSimpleComponent
{
    public GameObject actionEventSign;

    /// <summary>
    /// -1 marks that no value has been shown yet, so the first update never pulses.
    /// </summary>
    private int mLastValue = -1;
    private PulseAnimation mPulseAnimation;

    private void Awake()
    {
        mPulseAnimation = GetComponent<PulseAnimation>();
    }

    protected override TopPanelResourceView[] CreateViews()
    {
        var views = new TopPanelResourceView[1];
        views[0] = new TopPanelResourceView(getType(), icon, setValue, getRealValue);

        return views;
    }

    protected virtual void setValue(int aValue, bool useAditionalAnims)
    {
        // Only an increase over an already shown value pulses; decreases and the initial value
        // update silently.
        if (aValue > mLastValue && mLastValue > -1)
        {
            PlayPulseAnimation(useAditionalAnims);
        }

        mLastValue = aValue;
        valueLabel.text = aValue.ToString();
        if (actionEventSign != null)
        {
            // The sale marker is shown when the user's action events have a sale for this
            // component's resource type.
            actionEventSign.SetActive(Singleton<User>.instance.actionEvents.HasSales(getType()));
        }
    }

    protected void PlayPulseAnimation(bool useAditionalAnims)
    {
        if (mPulseAnimation != null)
        {
            mPulseAnimation.Pulse(useAditionalAnims);
        }
    }

    protected abstract int getRealValue();
    protected abstract UserResource.EType getType();
}
