/*
 * Runs one login to the real social network and reports the token to the caller, or an empty
 * string on failure. It switches SNManager to the real network and logs in once that network is
 * inited. On an empty token it switches back to the anonymous network and shows a not-reachable
 * message.
 */
using System;

namespace Social
{
	public class SNLoginManager : IDisposable
	{
		public void LoginToRealNetwork(Action<string> callback)
		{
			mCallback = callback;
			SNManager.instance.InitNetwork(true, OnNetworkInited);
		}
		
		private void OnNetworkInited()
		{
			SNManager.instance.network.Login(OnLoginComplete);
		}
		
		private void OnLoginComplete(string token)
		{
			if (string.IsNullOrEmpty(token))
			{
				SNManager.instance.InitNetwork(false, OnResetToAnonymNetworkComplete);
			}
			else
			{
				OnEnd(token);
				GameEventsDispatcher.DispatchUserLoginInEvent(SNManager.instance.network.isRealNetwork);
			}
		}

		private void OnResetToAnonymNetworkComplete()
		{
			OnEnd(string.Empty);
			winSystem.WinHelper.ShowInfoMessage("ET_SOCIAL_NETWORK_ERROR_NOT_REACHABLE");
		}

		private void OnEnd(string token)
		{
			// The field is cleared before the callback runs, so a LoginToRealNetwork call made
			// inside the callback keeps its own callback.
			var tmpCallback = mCallback;
			mCallback = null;

			SaveCalls.Call(tmpCallback, token);
		}
		
		public void Dispose()
		{
			mCallback = null;
			// Removes any pending init waits, so a disposed login manager is not called back.
			SNManager.instance.RemoveWaitForInitObject(OnNetworkInited);
			SNManager.instance.RemoveWaitForInitObject(OnResetToAnonymNetworkComplete);
		}
		
		private Action<string> mCallback;
	}
}
