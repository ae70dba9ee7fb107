using System.Collections.Generic;

namespace ADS
{
	/// <summary>
	/// AdColony's settings: the custom id, the app's version string and id, the AdColony zone of
	/// each place, and whether AdColony shows its own popup with the reward.
	/// </summary>
	public class AdColonyAdsInfo : AdsImplInfo
	{
		public readonly string customId;
		public readonly string appVersion;
		public readonly string appId;
		public readonly Dictionary<string, string> zoneIds;
		public readonly bool showResultPopup;

		public AdColonyAdsInfo(string a_customId, string a_appVersion, string a_appId, Dictionary<string, string> a_zoneIds, bool a_showResultPopup)
		{
			customId = a_customId;
			appVersion = a_appVersion;
			appId = a_appId;
			zoneIds = a_zoneIds;
			showResultPopup = a_showResultPopup;
		}
	}
}
