using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A label that rises (or sinks) from where it stands by flyDistance along its position tween,
/// with the tweens added to it playing alongside.
/// </summary>
public class FlyLabel : MonoBehaviour
{
	public UILabel label;
	public TweenPosition posTweener;
	public float flyDistance = 60f;

	private List<UITweener> mTweeners;
	private Action mOnComplete;

	private void Awake()
	{
		Init();
	}

	private void OnDestroy()
	{
		Clear();
	}

	protected virtual void Init()
	{
		mTweeners = new List<UITweener>();
		AddTweener(posTweener);
		posTweener.SetOnFinished(OnFlightEnd);
	}

	protected virtual void Clear()
	{
		mOnComplete = null;
	}

	/// <summary>
	/// The tween plays with the others when the label is animated.
	/// </summary>
	protected void AddTweener(UITweener a_tweener)
	{
		a_tweener.enabled = false;
		mTweeners.Add(a_tweener);
	}

	/// <summary>
	/// Shows the text and flies up, or down when a_up is false; a_onComplete runs at the end.
	/// </summary>
	protected void Animate(bool a_up, string a_text, Action a_onComplete)
	{
		posTweener.from = posTweener.transform.localPosition;
		posTweener.to = posTweener.from + new Vector3(0f, a_up ? flyDistance : -flyDistance, 0f);
		label.text = a_text;
		mOnComplete = a_onComplete;
		foreach (UITweener tweener in mTweeners)
		{
			tweener.ResetToBeginning();
			tweener.PlayForward();
		}
	}

	private void OnFlightEnd()
	{
		SaveCalls.Call(mOnComplete);
	}
}
