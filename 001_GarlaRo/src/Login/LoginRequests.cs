/*
 * Drives login. It waits for the server URL, logs in to the social network, then loads all friends
 * and sends the login request once the device id is ready. It raises OnLoginComplete only when
 * mLoadingLock reports both branches unlocked. Create picks the hermit variant in the
 * VirginTutorialCompleted state and the simple one otherwise. Subclasses implement
 * OnReadyToSendLoginRequest by calling SendLoginRequest. HandleLogin stores the user id and tester
 * flag, or restarts the game when the server language switches locale. Dispose removes every
 * subscription and resets the lock.
 */
using System;
using Login;
using UnityEngine;

namespace Login
{
    public abstract class LoginRequests : IDisposable
    {
        private const string LOCK_LOAD_FRIENDS = "load_friends";
        
        private const string LOCK_LOGIN_REQUEST = "login_request";
        
        private DeviceID mDeviceID;

        private MultipleLock mLoadingLock;
        public LoginRequests()
        {
            this.mLoadingLock = new MultipleLock();
            this.mDeviceID = new DeviceID();
        }
        
        public static LoginRequests Create()
        {
            if(FirstSessionData.GetCurrentState() == FirstSessionData.EState.VirginTutorialCompleted)
            {
                return new HermitLoginRequests();
            }
            return new SimpleLoginRequests();
        }
        
        public event Action OnLoginFailed;

        public event Action OnLoginComplete;
        
        public virtual void Run()
        {
            if(Communication.RequestURL.serverURLInitialized)
            {
                this.OnServerURLReadyForStartLoading();
            }
            else
            {
                Communication.RequestURL.OnInitComplete += this.OnServerURLReadyForStartLoading;
            }
        }
        
        public virtual void RunPostLoading(Action onComplete)
        {
            onComplete();
        }
        
        
        private void OnServerURLReadyForStartLoading()
        {
            // Unsubscribing first keeps a repeated OnInitComplete from starting a second social
            // login.
            Communication.RequestURL.OnInitComplete -= this.OnServerURLReadyForStartLoading;
            Singleton<Social.SNManager>.instance.network.Login(this.LoggedToSocialNetwork);
        }
        

        protected abstract void OnReadyToSendLoginRequest();
        
        public virtual void Dispose()
        {
            Singleton<FCLocalization>.instance.OnLocaleChanged -= this.OnLocaleLoaded;
            Communication.RequestURL.OnInitComplete -= this.OnServerURLReadyForStartLoading;
            SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.login, null);
            this.mLoadingLock.OnUnlocked -= this.OnLoginRequestsAndFriendsComplete;
            this.mLoadingLock.Reset();
            this.mDeviceID.onLoadComplete -= this.OnReadyToSendLoginRequest;
        }
        
        private void LoggedToSocialNetwork(string accessToken)
        {
            // A null or empty token counts as a failed social login: an error message is shown and
            // only OnLoginFailed is raised.
            if (string.IsNullOrEmpty(accessToken))
            {
                winSystem.WinHelper.ShowInfoMessage("ET_SOCIAL_NETWORK_ERROR_NOT_REACHABLE");
				SaveCalls.Call(this.OnLoginFailed);
            }
            else
            {
                GameEventsDispatcher.DispatchUserLoginInEvent(Singleton<Social.SNManager>.instance.network.isRealNetwork);
                this.OnGetToken();
            }
        }
        
        private void OnGetToken()
        {
            // Both keys are locked and the completion handler is attached before the friends load
            // and the login send start. OnLoginComplete is raised only through
            // mLoadingLock.OnUnlocked.
            this.mLoadingLock.Lock(LOCK_LOAD_FRIENDS, true);
            this.mLoadingLock.Lock(LOCK_LOGIN_REQUEST, true);
            this.mLoadingLock.OnUnlocked += this.OnLoginRequestsAndFriendsComplete;
            Singleton<Social.SNManager>.instance.network.LoadAllFriends(this.OnFriendsLoaded);
            // While the device id is still loading, sending waits for its onLoadComplete, and
            // SendLoginRequest detaches that handler again.
            if (this.mDeviceID.loaded)
            {
                this.OnReadyToSendLoginRequest();
            }
            else
            {
                this.mDeviceID.onLoadComplete += this.OnReadyToSendLoginRequest;
            }
        }
        
        private void OnFriendsLoaded()
        {
            this.mLoadingLock.Unlock(LOCK_LOAD_FRIENDS, true);
        }
        
        protected void SendLoginRequest(string token, string socialNetwork)
        {
            // Detaching here keeps a device id load that finishes later from sending a second
            // login request.
            this.mDeviceID.onLoadComplete -= this.OnReadyToSendLoginRequest;
            SimpleJSON.JSONClass jsonClass = new SimpleJSON.JSONClass();
            jsonClass["token"] = token;
            jsonClass["social_network"] = socialNetwork;
            jsonClass["push_id"] = this.mDeviceID.id;
            jsonClass["device_lang"] = Singleton<LocalizationManager>.instance.currentLocaleObject.id;
            DeviceSessionID.AddToJSON(jsonClass);
            // The response handler is registered just before sending so that the login reply
            // reaches HandleLogin. Dispose clears it.
            SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.login, new RequestBehaviour.RequestHandler(HandleLogin));
            SingletonBehaviour<RequestBehaviour>.instance.SendReadyRequest(RequestBehaviour.Requests.login, jsonClass.ToString(), null);
        }

        private void HandleLogin(SimpleJSON.JSONNode userData)
        {
            if (Singleton<Social.SNManager>.instance.network.isRealNetwork)
            {
                // FirstSessionData is set up only around the joined event on a real network and is
                // cleared right after.
                FirstSessionData.Init();
                GameEventsDispatcher.DispatchJoinedToSocialNetwork();
                FirstSessionData.Clear();
            }
            SimpleJSON.JSONNode body = userData["body"];
            // If CheckLocaleSwitching reports a switch, the method returns with OnLocaleLoaded
            // still attached and the login lock still held. The user data is then not stored, and
            // the game restarts once the locale changes.
            Singleton<FCLocalization>.instance.OnLocaleChanged += this.OnLocaleLoaded;
            if (Singleton<FCLocalization>.instance.CheckLocaleSwitching(body["language"]))
            {
                return;
            }
            Singleton<FCLocalization>.instance.OnLocaleChanged -= this.OnLocaleLoaded;
            Singleton<User>.instance.playerData.SetID(body["user_id"]);
            Singleton<User>.instance.isTester = (body["is_tester"].AsInt == 1);
            if (Singleton<User>.instance.isTester && ResourceSingletonBehaviour<StatisticsManager>.instance != null)
            {
                ResourceSingletonBehaviour<StatisticsManager>.instance.StopTracking();
            }
            // This is the login branch's counterpart to OnFriendsLoaded releasing the friends
            // lock.
            this.mLoadingLock.Unlock(LOCK_LOGIN_REQUEST, true);
        }

        private void OnLocaleLoaded()
        {
            Singleton<FCLocalization>.instance.OnLocaleChanged -= this.OnLocaleLoaded;
            GameModel.RestartGame();
        }
        
        private void OnLoginRequestsAndFriendsComplete()
        {
            // Detached before OnLoginComplete is raised, so one OnGetToken subscription raises the
            // event only once.
            this.mLoadingLock.OnUnlocked -= this.OnLoginRequestsAndFriendsComplete;
			SaveCalls.Call(this.OnLoginComplete);
        }
    }
}
