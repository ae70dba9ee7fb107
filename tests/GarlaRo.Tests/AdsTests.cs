/*
 * Checks ad limits and the analytics calls the game makes, reading the text lines that TestGame's
 * Log captures while an action runs. WatchAd drives FCAdsHelper the way the game does: it starts a
 * show, steps the engine until the result callback fires, then finishes the show. The limit test
 * takes AdColony's started and finished delegates away for a manager of its own and puts them back
 * in finally. The culture test restores the previous culture before it asserts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ADS;
using UnityEngine;
using Xunit;
using static TestGame;

public class AdsTests
{
	/// <summary>Shows the place's ad as the office does; null when none starts.</summary>
	private static bool? WatchAd(FCAdsManager a_ads, string a_place)
	{
		bool? result = null;
		if (!FCAdsHelper.TryShowAd(a_ads, a_place, null, r => result = r, string.Empty))
		{
			return null;
		}
		EngineHost.RunUntil(() => result != null, 2f);
		FCAdsHelper.FinishAdShow(result.Value, null, false, null);
		return result;
	}

	[Fact]
	public void AdsStopAtTheLimitAndUnwatchedAdsDoNotCount()
	{
		GameHost.Start();
		// A manager of its own, alone on AdColony's events, so the game's limits stay as they are.
		AdColony.VideoStartedDelegate started = AdColony.OnVideoStarted;
		AdColony.VideoFinishedDelegate finished = AdColony.OnVideoFinished;
		AdColony.OnVideoStarted = null;
		AdColony.OnVideoFinished = null;
		try
		{
			FCAdsManager ads = new FCAdsManager(new FCAdsFactory());
			string place = FCAdsFactory.QUEST;
			// The first show fails, and the next assert checks that a failed show leaves the limit
			// at AD_LIMIT.
			AdColony.failNextVideo = true;
			Assert.False(WatchAd(ads, place));
			Assert.Equal(FCAdsManager.AD_LIMIT, ads.GetAdLimit(place));
			// Each watched ad must lower GetAdLimit or this loop never ends; with a limit of 3 it
			// would ask and watch three times.
			while (ads.GetAdLimit(place) > 0)
			{
				Assert.True(ads.AskToShowAD(place, false));
				Assert.True(WatchAd(ads, place));
			}
			// At zero AskToShowAD refuses, and TryShowAd starts nothing, so WatchAd returns null.
			Assert.False(ads.AskToShowAD(place, false));
			Assert.Null(WatchAd(ads, place));
		}
		finally
		{
			AdColony.OnVideoStarted = started;
			AdColony.OnVideoFinished = finished;
		}
	}

	[Fact]
	public void AppsFlyerTracksLaunchLoginsAndPurchases()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German culture writes 4.99 as "4,99", so the expected "af_revenue=4.99" checks that
		// revenue is formatted independently of the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		List<string> log = Log(() =>
		{
			TestGame.StartAsNewGuest();
			FirstSessionData.Init();
			GameEventsDispatcher.DispatchJoinedToSocialNetwork();
			FirstSessionData.Clear();
			TestGame.Expect("getABTests", GameHost.Start);
			GameEventsDispatcher.DispatchPurchaseEvent("USD", 4.99f);
		});
		CultureInfo.CurrentCulture = culture;
		TestGame.ForgetPlayer();

		List<string> appsFlyer = log.Where(l => l.StartsWith("AppsFlyer:")).ToList();
		// The expected list holds this launch pair twice, once for each start of the game inside
		// Log.
		string[] launch = { "AppsFlyer: setCustomerUserID " + SystemInfo.deviceUniqueIdentifier, "AppsFlyer: trackAppLaunch" };
		Assert.Equal(new[]
		{
			launch[0], launch[1], launch[0], launch[1],
			"AppsFlyer: trackEvent af_login ",
			"AppsFlyer: trackRichEvent af_purchase af_currency=USD af_revenue=4.99 af_quantity=1"
		}, appsFlyer);
	}

	[Fact]
	public void AppsFlyerKeepsTheFirstCurrencyCodeUntilDispose()
	{
		AppsFlyerWrapper wrapper = new AppsFlyerWrapper();
		List<string> log = Log(() =>
		{
			wrapper.SetCurrencyCode("USD");
			// Ignored: the first code stays until Dispose, and only after it is RUB sent.
			wrapper.SetCurrencyCode("EUR");
			wrapper.Dispose();
			wrapper.SetCurrencyCode("RUB");
		});
		// Runs outside Log, so anything this second Dispose writes is not among the checked lines.
		wrapper.Dispose();

		Assert.Equal(new[] { "AppsFlyer: setCurrencyCode USD", "AppsFlyer: setCurrencyCode RUB" }, log);
	}

	[Fact]
	public void GoogleConversionIsReportedAtLevelFiveAndOnPurchase()
	{
		GameHost.Start();
		List<string> log = Log(() =>
		{
			// Levels 2 to 7 pass level 5, and only one level-up report is expected, with value 0;
			// the 2 USD purchase reports value 2.
			for (int level = 2; level <= 7; level++)
			{
				LevelUpEvents.Parse(SimpleJSON.JSON.Parse("{\"level\":" + level + ",\"bonus\":{}}"));
			}
			GameEventsDispatcher.DispatchPurchaseEvent("USD", 2f);
		});

		List<string> reports = log.Where(l => l.StartsWith("GoogleConversionTracking: report")).ToList();
		Assert.Equal(new[]
		{
			"GoogleConversionTracking: report YOUR_CONVERSION_ID YOUR_LEVELUP_LABEL 0 repeatable True",
			"GoogleConversionTracking: report YOUR_CONVERSION_ID YOUR_PURCHASE_LABEL 2 repeatable True"
		}, reports);
	}
}
