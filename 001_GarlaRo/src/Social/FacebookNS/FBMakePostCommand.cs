/*
 * Shares a feed post on Facebook from the given post data and treats any result that is not
 * cancelled as success.
 */
using System;
using Facebook.Unity;
using Communication;

namespace Social.FacebookNS
{
	public class FBMakePostCommand : SNMakePostCommand
	{
		public FBMakePostCommand(SNPostData postData, Action<bool> onComplete)
			: base(postData, onComplete)
		{
		}

		public override void Run()
		{
			// With no user ID given, the post targets the logged-in user, and that ID is written
			// back into the post data.
			if (string.IsNullOrEmpty(postData.userID))
			{
				postData.userID = AccessToken.CurrentAccessToken.UserId;
			}

			// link and picture go through the Uri constructor, which throws on null or malformed
			// strings.
			FB.FeedShare(postData.userID,
			             new Uri(postData.link),
			             postData.linkCaption,
			             postData.caption,
			             postData.description,
			             new Uri(postData.picture),
			             string.Empty,
			             OnCallback);
		}

		private void OnCallback(IResult result)
		{
			SetIsPostedSuccessful(!result.Cancelled);
			CallComplete();
		}
	}
}
