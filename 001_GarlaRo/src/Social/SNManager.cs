/*
 * Owns the active social network and switches between the real Facebook network and the anonymous
 * one, creating each lazily and reusing it afterwards. InitNetwork is the entry point. Asking for
 * the current mode either queues the callback while init runs or calls it at once. Asking for the
 * other mode swaps networks through SetNetwork, which detaches the old network and starts Init on
 * an uninited new one, with a timer of INITIALIZATION_TIMEOUT. A failure or a timeout resets the
 * manager and offers a game restart. While the active network reports loading, a loading-icon lock
 * is held.
 */
using Social.FacebookNS;
using System;
using System.Collections.Generic;
using Communication;
using Communication.ServerRequests;
using winSystem;
using FCCommon;
using SimpleJSON;

namespace Social
{
	public class SNManager : Singleton<SNManager>, IDataContainer
	{
		public bool canLoginToRealNetwork
		{
			get
			{				
				// A missing config or a missing key allows real login; otherwise the server config
				// value decides.
				var configData = ServerURLInitializer.configData;
				if(configData != null && JsonUtils.HasKey(configData, KEY_CAN_LOGIN))
				{
					return configData[KEY_CAN_LOGIN].AsBool;
				}

				return true;
			}
		}

		public void InitSocialAssets()
		{
            SNSettings.instance.SetSocialNetwork(REAL_SOCIAL_NETWORK_NAME);
		}

		public bool initialized
		{
			get
			{
				return network.IsInited();
			}
		}

		public bool socialNetworkMode
		{
			get
			{
				// False in anonymous mode and also before any network has been chosen.
				return mIsRealNetwork != null && mIsRealNetwork.Value;
			}
		}

		public void InitNetwork(bool realNetwork, System.Action callback)
		{
			// Example: two InitNetwork(true, ...) calls while the real network is still initing
			// both join mOnInitComplete and run together from InitComplete.
			if(mIsRealNetwork != null && mIsRealNetwork.Value == realNetwork)
			{
				if(mInitializing)
				{
					mOnInitComplete += callback;
				}
				else
				{
					SaveCalls.Call(callback);
				}

				return;
			}

			SetNetwork(GetNetWork(realNetwork), callback);
		}

		private ISocialNetwork GetNetWork(bool realNetwork)
		{
			if(realNetwork)
			{
				if(mRealNetworkInstance == null)
				{
					mRealNetworkInstance = new FBBehavior();
				}

				return mRealNetworkInstance;
			}
			else
			{
				if(mAnonymNetworkInstance == null)
				{
					mAnonymNetworkInstance = new SNAnonymousNetwork();
				}
				
				return mAnonymNetworkInstance;
			}
		}

		private void SetNetwork(ISocialNetwork newNetwork, System.Action callback)
		{
			if(mActiveNetwork != null)
			{
				mActiveNetwork.OnLoadingStarted -= OnNetworkLoadingStateChanged;
				mActiveNetwork.OnLoadingFinished -= OnNetworkLoadingStateChanged;
				mActiveNetwork.OnFriendsInvited -= OnFriendsInvited;
				// The old network is unsubscribed and reset before the switch, its loading lock is
				// released without strict checking, and the callers waiting on its init are dropped.
				mActiveNetwork.Reset();

				RemoveLock(false);
				ClearInitParams();
				mOnInitComplete = null;
			}

			mActiveNetwork = newNetwork;

			if(mActiveNetwork != null)
			{
				mActiveNetwork.OnLoadingStarted += OnNetworkLoadingStateChanged;
				mActiveNetwork.OnLoadingFinished += OnNetworkLoadingStateChanged;
				mActiveNetwork.OnFriendsInvited += OnFriendsInvited;

				// The mode is taken from the network itself, and later InitNetwork calls compare
				// against it.
				mIsRealNetwork = mActiveNetwork.isRealNetwork;

				if(!mActiveNetwork.IsInited())
				{
					// The callback waits for InitComplete; an already inited network, such as the
					// anonymous one, gets its callback at once.
					mOnInitComplete += callback;
					StartInit();
				}
				else
				{
					SaveCalls.Call(callback);
				}
			}
			else
			{
				mIsRealNetwork = null;
				SaveCalls.Call(callback);
			}
		}

		private void ClearInitParams()
		{
			mInitializing = false;
			Timer.instance.Remove(InitTimeout);
		}

		private void StartInit()
		{
			mInitializing = true;
			// The timer is armed before Init, so a network that never calls back still ends in
			// InitTimeout; ClearInitParams disarms it.
			Timer.instance.AddDelayCall(InitTimeout, INITIALIZATION_TIMEOUT);
			mActiveNetwork.Init(InitComplete);
		}

		private void InitComplete(bool successful)
		{
			// Init is marked finished first, so code run from mOnInitComplete sees it done, and
			// WaitForInitComplete calls straight through.
			ClearInitParams();

			if(successful)
			{
				SaveCalls.Call(mOnInitComplete);
				mOnInitComplete = null;
			}
			else
			{
				// A failed init takes the same path as a timeout.
				InitTimeout();
			}
		}

		public void WaitForInitComplete(System.Action callback)
		{
			// When no init is running, the callback runs at once, even if no network is set.
			if(!mInitializing)
			{
				SaveCalls.Call(callback);
			}
			else
			{
				mOnInitComplete += callback;
			}
		}

		public void RemoveWaitForInitObject(System.Action callback)
		{
			mOnInitComplete -= callback;
		}

		public ISocialNetwork network
		{
			get
			{
				return mActiveNetwork;
			}
		}

		private void OnNetworkLoadingStateChanged()
		{
			// Both events share this handler, so the lock follows the network's own flag and not
			// which event fired.
			if(mActiveNetwork.isLoadingInProgress)
			{
				AddLock();
			}
			else
			{
				RemoveLock(true);
			}
		}

		private void AddLock()
		{
			PermanentWindows.instance.loadingIcon.Lock(LOCK_MARK, true);
		}

		/// <summary>
		/// strict is false when a lock is dropped during a network switch and true when loading
		/// ends normally.
		/// </summary>
		private void RemoveLock(bool strict)
		{
            PermanentWindows.instance.loadingIcon.Unlock(LOCK_MARK, strict);
		}

		private void OnFriendsInvited(IList<string> invitedFriends)
		{
			// The invited IDs go to the server as a JSON array built by JsonUtils.MakeJsonArray.
			string hashedFriendsMarkers = JsonUtils.MakeJsonArray(invitedFriends, true, false);
			SingletonBehaviour<RequestBehaviour>.instance.SendReadyRequest(RequestBehaviour.Requests.inviteFriendsSocial, hashedFriendsMarkers, null);
		}

		private void InitTimeout()
		{
			// Reset runs before the message, so the manager is already cleared when the restart
			// option appears.
			Reset();

			RestartErrorKeeper.AddRestartErrorInfo(RestartErrorKeeper.EErrorType.ClientError, "social_network_init_timeout");
            WinHelper.ShowInfoMessageWithAction("ET_SOCIAL_NETWORK_ERROR_NOT_REACHABLE", "ET_REBOOT", GameModel.RestartGame, string.Empty, null, true);
		}

		public void Reset()
		{
			ClearInitParams();
			mOnInitComplete = null;
			// The mode is forgotten, so asking for it again inits the network unless it is inited.
			mIsRealNetwork = null;

			if(mActiveNetwork != null)
			{
				mActiveNetwork.Reset();
			}
		}
				
		public const string REAL_SOCIAL_NETWORK_NAME = "fb";

		private const string KEY_CAN_LOGIN = "canLoginToRealNetwork";
		private const float INITIALIZATION_TIMEOUT = 25;
        private const string LOCK_MARK = "SocialNetwork";

		private ISocialNetwork mRealNetworkInstance;
		private ISocialNetwork mAnonymNetworkInstance;
		private ISocialNetwork mActiveNetwork;
		private bool? mIsRealNetwork;
		private Action mOnInitComplete;
		private bool mInitializing = false;
	}
}
