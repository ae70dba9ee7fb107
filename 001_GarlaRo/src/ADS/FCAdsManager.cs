using System;
using System.Collections.Generic;

namespace ADS
{
	/// <summary>
	/// Offers the rewarded ads of the game's places through the factory's provider. Each place may
	/// show AD_LIMIT watched ads a run; AskToShowAD's answer is kept per place until ResetCacheValue,
	/// a forced check or the end of the place's ad.
	/// </summary>
	public class FCAdsManager
	{
		public const int AD_LIMIT = 3;

		private IAdsImplementation mAds;
		private Dictionary<string, int> mLimits = new Dictionary<string, int>();
		private Dictionary<string, bool> mCache = new Dictionary<string, bool>();
		private Action mOnStart;
		private Action<bool> mOnFinish;

		public FCAdsManager(AdsImplFactory a_factory)
		{
			mAds = a_factory.GetAdColonyAds();
			mAds.OnAdsStarted += OnAdsStarted;
			mAds.OnAdsFinished += OnAdsFinished;
		}

		/// <summary>
		/// The ads the place may still show.
		/// </summary>
		public int GetAdLimit(string a_place)
		{
			int limit;
			return mLimits.TryGetValue(a_place, out limit) ? limit : AD_LIMIT;
		}

		public bool AskToShowAD(string a_place, bool a_forceCheck)
		{
			bool answer;
			if (a_forceCheck || !mCache.TryGetValue(a_place, out answer))
			{
				answer = GetAdLimit(a_place) > 0 && mAds.IsAdsAvailable(a_place);
				mCache[a_place] = answer;
			}
			return answer;
		}

		public void ResetCacheValue(string a_place)
		{
			mCache.Remove(a_place);
		}

		/// <summary>
		/// Returns false when the provider does not start the ad; else a_onStart is called as it
		/// starts and a_onFinish with whether it was watched.
		/// </summary>
		public bool ShowAd(string a_place, Action a_onStart, Action<bool> a_onFinish)
		{
			// Set first: a provider may report the start from within ShowAds.
			mOnStart = a_onStart;
			mOnFinish = a_onFinish;
			if (mAds.ShowAds(a_place))
			{
				return true;
			}
			mOnStart = null;
			mOnFinish = null;
			return false;
		}

		private void OnAdsStarted(string a_place)
		{
			mOnStart.Call();
		}

		private void OnAdsFinished(bool a_success, string a_place)
		{
			if (a_success)
			{
				mLimits[a_place] = GetAdLimit(a_place) - 1;
			}
			ResetCacheValue(a_place);
			Action<bool> onFinish = mOnFinish;
			mOnStart = null;
			mOnFinish = null;
			onFinish.Call(a_success);
		}
	}
}
