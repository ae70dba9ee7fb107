/*
 * Logs in to Facebook with the requested permissions and passes the resulting access token string
 * to the constructor's callback, or null on cancel or error. Requesting publish_actions switches
 * to a publish-permission login; any other list uses read permissions.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace Social.FacebookNS
{
	public class FBLoginCommand : SNBaseCommand
	{
		public FBLoginCommand(Action<string> onComplete, IList<string> neededPermissions)
		{
			mOnComplete = onComplete;
			mNeededPermissions = neededPermissions;
		}

		public override void Run()
		{
			bool readActions = true;
			if(mNeededPermissions.Contains("publish_actions"))
			{
				readActions = false;
			}
			
			if(readActions)
			{
				FB.LogInWithReadPermissions(mNeededPermissions, LogedToFB);
			}
			else
			{
				FB.LogInWithPublishPermissions(mNeededPermissions, LogedToFB);
			}
		}

		protected override void OnClear()
		{
			mOnComplete = null;
			mNeededPermissions = null;
			mAccessToken = null;
		}

		protected override void OnComplete()
		{
			mOnComplete(mAccessToken);
		}

		private void LogedToFB(IResult result)
		{
			if(!result.Cancelled && FBParseUtils.TestForErrors(result))
			{
				// Reached only when the result is not cancelled and carries no error text.
				mAccessToken = AccessToken.CurrentAccessToken.TokenString;
			}
			else
			{
				mAccessToken = null;
			}

			CallComplete();
		}

		private Action<string> mOnComplete;
		private IList<string> mNeededPermissions;
		private string mAccessToken;
	}

}
