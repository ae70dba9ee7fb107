/*
 * One icon in the show panel with a delayed appear animation. The panel starts it with
 * StartAnimation, and AnimEnd raises OnAnimEnd so the panel can count finished items.
 */
using System;
using UnityEngine;

namespace DropItems.Show
{
	public class DIShowItemView : DIBaseItemView
	{
		private const float ANIM_DURATION = 0.35f;
		public Animation showAnimation;
		public Transform shine;
		public event Action<DIShowItemView> OnAnimEnd;

		public DIShowItemView()
		{
		}

		public float animationDuration
		{
			get
			{
				// DIShowPanel adds this to the delay of the next item to stagger their starts.
				return ANIM_DURATION;
			}
		}

		public void StartAnimation(float delay)
		{
			Singleton<Timer>.instance.AddDelayCall(StartAnimationInternal, delay);
		}
		
		public override void Clear()
		{
			base.Clear();
			showAnimation.Stop();
			ResetToStartAnimationValues();
			// Cancels a still-pending delayed start so that a cleared view does not play later.
			Singleton<Timer>.instance.Remove(StartAnimationInternal);
		}

		private void StartAnimationInternal()
		{
			showAnimation.Play();
		}

		public void AnimEnd()
		{
			SaveCalls.Call(OnAnimEnd, this);
		}

		private void ResetToStartAnimationValues()
		{
			TransformUtils.SetScaleXY(shine, 0f);
			TransformUtils.SetRotation2D(shine, 0f);

			TransformUtils.SetScaleXY(iconHolder.transform, 0f);
		}
	}
}
