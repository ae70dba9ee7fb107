/*
 * Logs out of Facebook, then polls on each update tick until the SDK no longer reports a login,
 * and then completes; OnClear drops the callback and the update subscription.
 */
using Facebook.Unity;
using System;

namespace Social.FacebookNS
{
	public class FBLogoutCommand : SNBaseCommand
	{
		public FBLogoutCommand(Action onComplete)
		{
			mOnComplete = onComplete;
		}

		public override void Run()
		{
			FB.LogOut();
			EventDispatcher.instance.OnUpdate += OnUpdate;
		}

		protected override void OnClear()
		{
			mOnComplete = null;
			EventDispatcher.instance.OnUpdate -= OnUpdate;
		}

		protected override void OnComplete()
		{
			mOnComplete();
		}

		private void OnUpdate()
		{
			if(!FB.IsLoggedIn)
			{
				CallComplete();
			}
		}

		private Action mOnComplete;
	}
}
