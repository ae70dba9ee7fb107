/*
 * Plays a rewarded AdColony video for a named place. Init configures the SDK once, with each
 * distinct zone listed a single time, and subscribes to its start and finish callbacks. ShowAds
 * records which place is playing, and the callbacks report that place.
 */
using System;
using System.Linq;

namespace ADS
{
	/// <summary>
	/// Shows the places' ads as AdColony's rewarded (V4VC) videos in the zones its info maps them to.
	/// </summary>
	public class AdColonyAdsImplementation : IAdsImplementation
	{
		public event Action<string> OnAdsStarted;
		public event Action<bool, string> OnAdsFinished;

		private AdColonyAdsInfo mInfo;
		private string mPlace;

		public void Init(AdsImplInfo a_info)
		{
			mInfo = (AdColonyAdsInfo)a_info;
			AdColony.SetCustomID(mInfo.customId);
			AdColony.Configure(mInfo.appVersion, mInfo.appId, mInfo.zoneIds.Values.Distinct().ToArray());
			AdColony.OnVideoStarted += OnVideoStarted;
			AdColony.OnVideoFinished += OnVideoFinished;
		}

		public void Clear()
		{
			mPlace = null;
		}

		public bool IsAdsAvailable(string a_place)
		{
			string zone;
			return mInfo.zoneIds.TryGetValue(a_place, out zone) && AdColony.IsV4VCAvailable(zone);
		}

		public bool ShowAds(string a_place)
		{
			string zone;
			if (!mInfo.zoneIds.TryGetValue(a_place, out zone) || !AdColony.ShowV4VC(mInfo.showResultPopup, zone))
			{
				return false;
			}
			// This runs only after AdColony accepts the show, so a refused request leaves no place
			// recorded.
			mPlace = a_place;
			return true;
		}

		private void OnVideoStarted()
		{
			OnAdsStarted.Call(mPlace);
		}

		private void OnVideoFinished(bool a_shown)
		{
			// The place is read and cleared before the event fires, so a handler that starts
			// another ad keeps its new place.
			string place = mPlace;
			mPlace = null;
			OnAdsFinished.Call(a_shown, place);
		}
	}
}
