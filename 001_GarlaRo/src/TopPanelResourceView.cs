/*
 * Tracks one displayed resource value while change animations adjust it, then checks the result
 * against the real value. OnStartAnimation counts an animation and adds its delta to the expected
 * value. AddDelta then moves the shown number step by step. Each resource change calls
 * CheckRealValue. The comparison happens only once checks have caught up with started animations.
 * If it fails, the owner resets the view in error mode, and it then always shows the real value.
 */
using System;
using UnityEngine;

public class TopPanelResourceView : ITopPanelResourceView
{
    private UserResource.EType mType;
    private UISprite mIcon;
    private Action<int, bool> mSetValue;
    private Func<int> mGetRealValue;

    private int mCheckValue;
    private int mCurValue;
    private int mStartAnimationCounter;
    private int mCheckValueCounter;
    private bool mIsError;
    private bool mCanAddDeltaValues;
    private bool mUseAditionalAnims;

    public TopPanelResourceView(UserResource.EType a_type, UISprite a_icon, Action<int, bool> a_setValue, Func<int> a_getRealValue)
    {
        mType = a_type;
        mIcon = a_icon;
        mSetValue = a_setValue;
        mGetRealValue = a_getRealValue;
    }

    public UserResource.EType type { get { return mType; } }

    public string iconName { get { return mIcon.spriteName; } }

    public Transform targetTransform { get { return mIcon.transform; } }

    /// <summary>
    /// Pending means fewer checks than started animations. For example, after two starts and one
    /// check it is still waiting.
    /// </summary>
    public bool waitForCheck { get { return mCheckValueCounter < mStartAnimationCounter; } }

    public void Clear()
    {
        mSetValue = null;
        mGetRealValue = null;

        mType = UserResource.EType.Undefined;
        mIcon = null;
    }

    /// <summary>
    /// Resetting restarts from the real value and blocks AddDelta until the next animation starts.
    /// An error reset also zeroes both counters.
    /// </summary>
    public void Reset(bool error)
    {
        mIsError = error;

        if (mIsError)
        {
            mCheckValueCounter = 0;
            mStartAnimationCounter = 0;
        }

        mCheckValue = mGetRealValue();
        SetValue(mCheckValue);
        mCanAddDeltaValues = false;
        mUseAditionalAnims = false;
    }

    public void OnStartAnimation(int delta)
    {
        mStartAnimationCounter++;
        mCheckValue += delta;
        mCanAddDeltaValues = true;
    }

    public void OnStartBuffAnimation()
    {
        mUseAditionalAnims = true;
    }

    public void AddDelta(int delta)
    {
        if (!mCanAddDeltaValues)
        {
            return;
        }

        SetValue(mCurValue + delta);
    }

    /// <summary>
    /// Starting at 100 with animations of +5 and +3, the expected value is 108. The first check
    /// passes unconditionally; the second compares 108 with the real value.
    /// </summary>
    public bool CheckRealValue()
    {
        mCheckValueCounter++;

        if (mCheckValueCounter < mStartAnimationCounter)
        {
            return true;
        }

        return mCheckValue == mGetRealValue();
    }

    private void SetValue(int value)
    {
        // In error mode the passed value is ignored and the real value is shown instead.
        if (mIsError)
        {
            value = mGetRealValue();
        }

        mCurValue = value;
        mSetValue.Call(mCurValue, mUseAditionalAnims);
    }
}
