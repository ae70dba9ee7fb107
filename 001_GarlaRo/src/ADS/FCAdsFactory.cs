/*
 * Builds the AdColony ad implementation: the constructor maps six placement keys to one zone id,
 * CreateInfoForAdColony packs the session id, version string, app id and that map into an
 * AdColonyAdsInfo, and GetAdColonyAds initializes a new implementation with it.
 */
using UnityEngine;
using System.Collections.Generic;
using ADS;

namespace ADS 
{
	public class FCAdsFactory : AdsImplFactory
	{
		const string AD_COLONY_APP_ID = "YOUR_ADCOLONY_APP_ID";

		const string ZONE_KEY = "YOUR_ADCOLONY_ZONE_ID";
		
		public const string SPINS = "Spins";
		public const string ENERGY = "EnergyToShow";
		public const string SHOW_PRIZE = "MultiplyShowPrize";
		public const string CHEAT_IN_SHOW = "CheatInShow";
		public const string WORK_SPEEDUP = "WorkSpeedUp";
		public const string QUEST = "VideoQuest";
		

		/// <summary>
		/// Every placement key maps to the same zone value, so all placements share one zone.
		/// </summary>
		private Dictionary<string, string> AD_COLONY_ZONE_IDS;

		public FCAdsFactory() : base()
		{
			AD_COLONY_ZONE_IDS = new Dictionary<string, string>();
			// Dictionary.Add throws on a duplicate key, so the placement constants must stay
			// distinct.
			AD_COLONY_ZONE_IDS.Add(SPINS, ZONE_KEY);
			AD_COLONY_ZONE_IDS.Add(ENERGY, ZONE_KEY);
			AD_COLONY_ZONE_IDS.Add(SHOW_PRIZE, ZONE_KEY);
			AD_COLONY_ZONE_IDS.Add(CHEAT_IN_SHOW, ZONE_KEY);
			AD_COLONY_ZONE_IDS.Add(WORK_SPEEDUP, ZONE_KEY);
			AD_COLONY_ZONE_IDS.Add(QUEST, ZONE_KEY);
		}

		public override IAdsImplementation GetAdColonyAds()
		{
			AdColonyAdsImplementation adColonyImpl = new AdColonyAdsImplementation();
			AdColonyAdsInfo info = CreateInfoForAdColony();
			// Init runs before returning, so callers receive an already configured instance.
			adColonyImpl.Init(info);
			return adColonyImpl;
		}
		
		public override AdColonyAdsInfo CreateInfoForAdColony()
		{
			string version = "version:2.5.21,store:";
			// The store name is appended, giving "version:2.5.21,store:google".
			version += "google";
			AdColonyAdsInfo info = new AdColonyAdsInfo(
				DeviceSessionID.GetValue(), 
				version, // the name/version of your app
				AD_COLONY_APP_ID,
				AD_COLONY_ZONE_IDS,	// From the ad colony
				true 
				);
			return info;
		}
	}
}
