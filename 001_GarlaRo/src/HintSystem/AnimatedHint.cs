using System;
using UnityEngine;

namespace HintSystem
{
	/// <summary>
	/// A hint bubble: it scales in with its text, stays for the info's time and scales out;
	/// OnHideEnd is raised once it is gone.
	/// </summary>
	public class AnimatedHint : MonoBehaviour
	{
		private const string HIDE = "Hide";

		public UILabel label;
		public TweenScale scaleTweener;

		public event Action OnHideEnd;

		private bool mHiding;

		public void Show(StringHintInfo a_info)
		{
			mHiding = false;
			label.text = a_info.text;
			scaleTweener.SetOnFinished(OnTweenEnd);
			scaleTweener.ResetToBeginning();
			scaleTweener.PlayForward();
			Invoke(HIDE, a_info.showTime);
		}

		/// <summary>
		/// A hint that is already going away goes on as it is.
		/// </summary>
		public void Hide()
		{
			if (mHiding)
			{
				return;
			}
			mHiding = true;
			CancelInvoke(HIDE);
			scaleTweener.PlayReverse();
		}

		private void OnTweenEnd()
		{
			if (mHiding)
			{
				SaveCalls.Call(OnHideEnd);
			}
		}
	}
}
