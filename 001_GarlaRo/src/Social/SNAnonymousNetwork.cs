/*
 * Implements the social network interface for players who have no real network. Login gets an
 * anonymous token from the game server once and keeps it in FirstSessionData. User data comes from
 * the locally stored sex and name, and both friend lists are empty. When no token is stored, login
 * saves the callback, points a static field at this instance and registers a static handler for
 * the token request. The handler routes the answer back to that instance and then unregisters
 * itself. Reset clears the pending login and the handler.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using Communication.ServerRequests;

namespace Social
{
    public class SNAnonymousNetwork : ISocialNetwork, IDataContainer
    {
        public event Action OnLoadingStarted;
        public event Action OnLoadingFinished;
        /// <summary>
        /// Loading never starts here, and the shown code never raises OnLoadingStarted or
        /// OnLoadingFinished.
        /// </summary>
        bool ISocialNetwork.isLoadingInProgress { get { return false; } }

        public event Action<IList<string>> OnFriendsInvited;

        void ISocialNetwork.Init(Action<bool> onInitComplete)
        {
            // There is nothing to set up, so init reports success at once.
            SaveCalls.Call(onInitComplete, true);
        }

        void ISocialNetwork.Login(System.Action<String> onLoginComplete)
        {
            // A stored token is returned synchronously, with no server request.
            if (FirstSessionData.HasAnonymToken()) 
            {
                onLoginComplete(FirstSessionData.GetAnonymToken());
                return;
            }

            mOnLoginComplete = onLoginComplete;
            // The server handler is static, so this field is how the answer finds the instance
            // that asked; a second login before the answer arrives replaces the saved callback.
            sWaitingInstance = this;
            SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.getAnonymousToken, HandleGetAnonymousToken);
            SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.getAnonymousToken);
        }

        void ISocialNetwork.Logout(Action onLogoutComplete)
        {
            onLogoutComplete();
        }

        void ISocialNetwork.DeleteSocialRequests()
        {
        }

        void ISocialNetwork.SendHelp(string recieverID, int skillID)
        {
            throw new NotImplementedException();
        }

        void ISocialNetwork.SendReminder(string recieverID)
        {
            throw new NotImplementedException();
        }

        void ISocialNetwork.LoadAllFriends(Action onLoadFriendsComplete)
        {
            onLoadFriendsComplete();
        }

        void ISocialNetwork.LoadUserData(Action<SNUserData> onUserLoadComplete)
        {
            var userData = new SNUserData();
            userData.male = FirstSessionData.GetAnonymSexIsMale();
            // An anonymous player has no network ID; the first name falls back to a localized
            // default for the player's sex when no local name was saved.
            userData.id = string.Empty;

            var localName = FirstSessionData.hermitName;
            if(string.IsNullOrEmpty(localName))
            {
                string localizationKey = userData.male ? "ET_FS_ANONIM_NAME_M" : "ET_FS_ANONIM_NAME_F";
                userData.firstName = FCLocalization.instance.GetStr(localizationKey);
            }
            else
            {
                userData.firstName = localName;
            }

            SaveCalls.Call(onUserLoadComplete, userData);
        }

        void ISocialNetwork.MakePost(SNPostData postData, Action<bool> onComplete)
        {
            throw new NotImplementedException();
        }

        void ISocialNetwork.ShowInviteDialog(string[] excludeIDs, string title, string message)
        {
            throw new NotImplementedException();
        }

        void ISocialNetwork.InviteFriends(string[] friendsIds, string title, string message)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shared empty arrays let the friend getters return the same object each time without
        /// allocating.
        /// </summary>
        private static readonly SNInviteFriend[] EMPTY_INVITE_FRIENDS = new SNInviteFriend[]{};
        IEnumerable<SNInviteFriend> ISocialNetwork.allInviteFriends { get { return EMPTY_INVITE_FRIENDS; } }

        private static readonly string[] EMPTY_FRIENDS = new string[]{};
        IEnumerable<string> ISocialNetwork.allInstalledFriends { get { return EMPTY_FRIENDS; } }

        /// <summary>
        /// The session counts as valid once a token is stored, and that stored token is also the
        /// access token.
        /// </summary>
        bool ISocialNetwork.isSessionValid { get { return FirstSessionData.HasAnonymToken(); } }
        bool ISocialNetwork.isRealNetwork { get { return false; } }

        string ISocialNetwork.name { get { return GetNetworkName(); } }
        string ISocialNetwork.accessToken { get { return FirstSessionData.GetAnonymToken(); } }

        /// <summary>
        /// Returning true makes SNManager.SetNetwork call its callback at once instead of running
        /// Init.
        /// </summary>
        public bool IsInited()
        {
            return true;
        }

        void IDataContainer.Reset()
        {
            sWaitingInstance = null;
            mOnLoginComplete = null;

            // Clearing the handler as well as the static instance detaches this network from any
            // token answer still pending.
            SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.getAnonymousToken, null);
        }

        private void OnLoginComplete(string token)
        {
            // The token is stored before the callback runs, so HasAnonymToken is already true
            // inside the callback and later logins skip the request.
            FirstSessionData.SetAnonymToken(token);

            mOnLoginComplete(token);
            mOnLoginComplete = null;
        }

        public static string GetNetworkName()
        {
            return "fb:anonymous";
        }
        
        private static void HandleGetAnonymousToken(SimpleJSON.JSONNode answer)
        {
            if (sWaitingInstance != null) 
            {
                // The token is read from body.token in the JSON answer.
                string token = answer["body"]["token"].Value;
                sWaitingInstance.OnLoginComplete(token);
            }
            else {
                // An answer that arrives with no waiting instance is only logged.
                UnityEngine.Debug.LogWarning("[SNAnonymousNetwork] 'createUserAnonymous' not completed");
            }

            // Both branches clear the handler and the waiting instance, so each registered request
            // is routed to an instance at most once.
            SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.getAnonymousToken, null);
            sWaitingInstance = null;
        }

        private Action<string> mOnLoginComplete;
        private static SNAnonymousNetwork sWaitingInstance;
    }

    /// <summary>
    /// Immutable entry for a friend who can be invited: the invite token, display name and photo
    /// URL.
    /// </summary>
    public class SNInviteFriend
    {
        public readonly string inviteToken;
        public readonly string name;
        public readonly string photoUrl;

        public SNInviteFriend(string aInviteToken, string aName, string aPhotoUrl)
        {
            inviteToken = aInviteToken;
            name = aName;
            photoUrl = aPhotoUrl;
        }
    }

}
