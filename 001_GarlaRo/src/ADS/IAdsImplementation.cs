using System;

namespace ADS
{
	/// <summary>
	/// An ads provider: shows the ad of a place (zone name) and reports its start and its end with
	/// whether it was watched.
	/// </summary>
	public interface IAdsImplementation
	{
		event Action<string> OnAdsStarted;

		event Action<bool, string> OnAdsFinished;

		void Init(AdsImplInfo info);

		void Clear();

		bool IsAdsAvailable(string zoneName);

		bool ShowAds(string zoneName);
	}
}
