/*
 * Declares the contract each social network meets. It covers asynchronous init, login, and friend
 * and profile loading that report through callbacks, along with help, reminder, post and invite
 * requests and loading events. FBBehavior implements it over the Facebook SDK.
 */
using System;
using System.Collections.Generic;

namespace Social
{
	/// <summary>
	/// A social network the player logs in with: the real one or the guest one.
	/// </summary>
	public interface ISocialNetwork : IDataContainer
	{
		event Action OnLoadingStarted;
		event Action OnLoadingFinished;
		event Action<IList<string>> OnFriendsInvited;

		/// <summary>
		/// In FBBehavior this is true while any login or friend request is still pending.
		/// </summary>
		bool isLoadingInProgress { get; }

		void Init(Action<bool> onInitComplete);

		bool IsInited();

		void Login(Action<string> onLoginComplete);

		void Logout(Action onLogoutComplete);

		void DeleteSocialRequests();

		void SendHelp(string recieverID, int skillID);

		void SendReminder(string recieverID);

		void LoadAllFriends(Action onLoadFriendsComplete);

		void LoadUserData(Action<SNUserData> onUserLoadComplete);

		void MakePost(SNPostData postData, Action<bool> onComplete);

		void ShowInviteDialog(string[] excludeIDs, string title, string message);

		void InviteFriends(string[] friendsIds, string title, string message);

		IEnumerable<SNInviteFriend> allInviteFriends { get; }

		IEnumerable<string> allInstalledFriends { get; }

		bool isSessionValid { get; }

		bool isRealNetwork { get; }

		string name { get; }

		string accessToken { get; }
	}
}
