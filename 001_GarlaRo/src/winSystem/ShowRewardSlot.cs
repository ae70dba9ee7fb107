using System;
using UnityEngine;

/// <summary>
/// A reward of the won show: its exp and silver and its button, which collects it or, in ad mode,
/// shows an ad for the doubled reward. Each slot appears after the ones before it; the end of its
/// appear animation calls AnimEnd.
/// </summary>
public class ShowRewardSlot : MonoBehaviour
{
	/// <summary>
	/// Seconds between one slot's appearing and the next one's.
	/// </summary>
	private const float APPEAR_DELAY = 0.3f;

	public UILabel expLabel;
	public UILabel silverLabel;
	public GameObject adIcon;
	public Animation appearAnimation;

	public event Action OnAnimEnd;

	private Action mOnClick;

	public void SetData(int a_exp, int a_silver, bool a_adMode, Action a_onClick)
	{
		expLabel.text = "+" + a_exp;
		silverLabel.text = "+" + a_silver;
		adIcon.SetActive(a_adMode);
		mOnClick = a_onClick;
	}

	/// <summary>
	/// a_index is the slot's place: 0 appears first.
	/// </summary>
	public void PlayAnim(int a_index)
	{
		Singleton<Timer>.instance.AddDelayCall(Appear, a_index * APPEAR_DELAY);
	}

	public void AnimEnd()
	{
		SaveCalls.Call(OnAnimEnd);
	}

	public void OnClick()
	{
		SaveCalls.Call(mOnClick);
	}

	private void Appear()
	{
		gameObject.SetActive(true);
		appearAnimation.Play();
	}

	private void OnDestroy()
	{
		Singleton<Timer>.instance.Remove(Appear);
	}
}
