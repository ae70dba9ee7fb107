using System;
using UnityEngine;

namespace ADS
{
	/// <summary>
	/// Runs a screen's rewarded ad: TryShowAd starts it, the screen passes its result to
	/// FinishAdShow once it has settled it.
	/// </summary>
	public static class FCAdsHelper
	{
		/// <summary>
		/// Shows the place's ad when the manager, asked afresh, offers one: a_onStart is called as
		/// it starts and a_onFinish with whether it was watched. Returns false, calling nothing back,
		/// when no ad starts; a non-empty a_noAdWarning is then logged.
		/// </summary>
		public static bool TryShowAd(FCAdsManager a_manager, string a_place, Action a_onStart, Action<bool> a_onFinish, string a_noAdWarning)
		{
			if (a_manager.AskToShowAD(a_place, true) && a_manager.ShowAd(a_place, a_onStart, a_onFinish))
			{
				return true;
			}
			if (!string.IsNullOrEmpty(a_noAdWarning))
			{
				Debug.LogWarning(a_noAdWarning);
			}
			return false;
		}

		/// <summary>
		/// Calls a_onEnd; with a_onlyIfShowed, an ad not watched calls a_onFail instead.
		/// </summary>
		public static void FinishAdShow(bool a_adShowed, Action a_onEnd, bool a_onlyIfShowed, Action a_onFail)
		{
			(a_adShowed || !a_onlyIfShowed ? a_onEnd : a_onFail).Call();
		}
	}
}
