/*
 * Implements the social-network contract on the Facebook SDK. Login, logout and posting run
 * through FB command objects, while friends and the player's profile come from Graph API queries
 * that are parsed into lists and SNUserData. A shared counter brackets login and friend loading,
 * so OnLoadingStarted fires on the first pending request and OnLoadingFinished fires only when the
 * last one answers. Posting asks for the publish permission first, and results reach callers
 * through SaveCalls.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace Social.FacebookNS
{
	/// <summary>
	/// The Facebook network: runs the FB commands and reads the player's profile and friends.
	/// </summary>
	public class FBBehavior : ISocialNetwork, ISNBaseFactory
	{
		private static readonly string[] READ_PERMISSIONS = { "public_profile", "email", "user_friends" };
		private static readonly string[] PUBLISH_PERMISSIONS = { "publish_actions" };

		public event Action OnLoadingStarted;
		public event Action OnLoadingFinished;
		public event Action<IList<string>> OnFriendsInvited;

		/// <summary>
		/// Counts the requests still pending. LoadAllFriends adds two, so with both running the
		/// count is 2 and OnLoadingFinished waits for the second reply.
		/// </summary>
		private int mLoadings;
		private List<string> mFriends = new List<string>();
		private List<SNInviteFriend> mInviteFriends = new List<SNInviteFriend>();

		public bool isLoadingInProgress
		{
			get { return mLoadings > 0; }
		}

		public void Init(Action<bool> onInitComplete)
		{
			FB.Init(() => SaveCalls.Call(onInitComplete, FB.IsInitialized));
		}

		public bool IsInited()
		{
			return FB.IsInitialized;
		}

		public void Login(Action<string> onLoginComplete)
		{
			StartLoading();
			// FinishLoading runs before the caller's callback, so the count is already lowered
			// when the caller receives the token.
			new FBLoginCommand(token => { FinishLoading(); onLoginComplete(token); }, READ_PERMISSIONS).Run();
		}

		public void Logout(Action onLogoutComplete)
		{
			new FBLogoutCommand(onLogoutComplete).Run();
		}

		public void DeleteSocialRequests()
		{
		}

		public void SendHelp(string recieverID, int skillID)
		{
			FBAppRequestCommand.CreateHelpCommand(recieverID, skillID).Run();
		}

		public void SendReminder(string recieverID)
		{
			FBAppRequestCommand.CreateReminderCommand(recieverID).Run();
		}

		public void LoadAllFriends(Action onLoadFriendsComplete)
		{
			StartLoading();
			FB.API("me/friends", HttpMethod.GET, result =>
			{
				// The list is cleared in the reply, not before the request, so the old list stays
				// readable until the answer arrives. A reply without a data array leaves the list
				// empty.
				mFriends.Clear();
				IList<object> data = FBParseUtils.GetDataArray(result);
				for (int i = 0; data != null && i < data.Count; i++)
				{
					mFriends.Add(FBResultDataWrapper.Wrap(data[i])["id"]);
				}
				FinishLoading();
				SaveCalls.Call(onLoadFriendsComplete);
			});
			// The friends who do not play yet, whom the invite window lists.
			StartLoading();
			FB.API("me/invitable_friends", HttpMethod.GET, result =>
			{
				mInviteFriends.Clear();
				IList<object> data = FBParseUtils.GetDataArray(result);
				for (int i = 0; data != null && i < data.Count; i++)
				{
					FBResultDataWrapper.BaseData friend = FBResultDataWrapper.Wrap(data[i]);
					mInviteFriends.Add(new SNInviteFriend(friend["id"], friend["name"], friend["picture"]["data"]["url"]));
				}
				FinishLoading();
			});
		}

		public void LoadUserData(Action<SNUserData> onUserLoadComplete)
		{
			FB.API("me", HttpMethod.GET, result =>
			{
				FBResultDataWrapper.BaseData me = FBParseUtils.GetWrapResultDict(result);
				SNUserData userData = new SNUserData();
				userData.id = me["id"];
				userData.firstName = me["first_name"];
				userData.lastName = me["last_name"];
				// Any gender value other than exactly male gives false.
				userData.male = me["gender"] == "male";
				userData.email = me["email"];
				userData.SetNullStringsToEmpty();
				SaveCalls.Call(onUserLoadComplete, userData);
			});
		}

		/// <summary>
		/// Posts once the publish permission is granted; without it the post is not made.
		/// </summary>
		public void MakePost(SNPostData postData, Action<bool> onComplete)
		{
			FBPermissionsCommand permissions = new FBPermissionsCommand(PUBLISH_PERMISSIONS, this);
			permissions.onComplete = granted =>
			{
				if (granted)
				{
					new FBMakePostCommand(postData, onComplete).Run();
				}
				else
				{
					SaveCalls.Call(onComplete, false);
				}
			};
			permissions.Run();
		}

		public void ShowInviteDialog(string[] excludeIDs, string title, string message)
		{
			InviteFriends(new string[0], title, message);
		}

		public void InviteFriends(string[] friendsIds, string title, string message)
		{
			FB.AppRequest(message, OGActionType.SEND, null, friendsIds, string.Empty, title, result =>
			{
				// OnFriendsInvited fires only when TestForErrors returns true and the request was
				// not cancelled. It reports the ids that were passed in, not ids read from the
				// reply.
				if (FBParseUtils.TestForErrors(result) && !result.Cancelled)
				{
					SaveCalls.Call(OnFriendsInvited, (IList<string>)friendsIds);
				}
			});
		}

		public IEnumerable<SNInviteFriend> allInviteFriends
		{
			get { return mInviteFriends; }
		}

		public IEnumerable<string> allInstalledFriends
		{
			get { return mFriends; }
		}

		public bool isSessionValid
		{
			get { return FB.IsLoggedIn; }
		}

		public bool isRealNetwork
		{
			get { return true; }
		}

		public string name
		{
			get { return SNManager.REAL_SOCIAL_NETWORK_NAME; }
		}

		public string accessToken
		{
			get { return AccessToken.CurrentAccessToken == null ? null : AccessToken.CurrentAccessToken.TokenString; }
		}

		/// <summary>
		/// Zeroes the counter without raising OnLoadingFinished, and clears only the installed
		/// friends; mInviteFriends is left as it is.
		/// </summary>
		public void Reset()
		{
			mLoadings = 0;
			mFriends.Clear();
		}

		public SNBaseCommand CreateLoginCommand(Action<string> onComplete, IList<string> permissions)
		{
			return new FBLoginCommand(onComplete, permissions);
		}

		private void StartLoading()
		{
			// This is a post-increment, so only the step from 0 to 1 raises OnLoadingStarted; two
			// calls leave the count at 2 and fire the event once.
			if (mLoadings++ == 0)
			{
				SaveCalls.Call(OnLoadingStarted);
			}
		}

		private void FinishLoading()
		{
			// This is a pre-decrement, so the event fires when the count reaches 0, after the last
			// pending request.
			if (--mLoadings == 0)
			{
				SaveCalls.Call(OnLoadingFinished);
			}
		}
	}
}
