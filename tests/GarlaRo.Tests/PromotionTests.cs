/*
 * Checks the seed player's promotions: the special offer window and buying it with gold or through
 * the store, item packs, the our-games ad button with its 24-hour cap, and the calendar decoration
 * event loaded from a bundle. The local StartInCity, which hides TestGame's, adds the hermit
 * choice and a second start, waits until the event graphics finish loading and then loads the City
 * level. Tests that want no event start with StartAsSeedPlayer alone. OFFER and DECOR index the
 * seed's promotions array, so edits made through a_change reach the right entry.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using ActionEventNS;
using CalendarEvent;
using SimpleJSON;
using UnityEngine;
using winSystem;
using Xunit;
using static TestGame;

public class PromotionTests : IDisposable
{
	private const int OFFER = 2;
	private const int DECOR = 3;

	public void Dispose()
	{
		ForgetPlayer();
	}

	/// <summary>Starts as the seed's player p1 who took the hermit way (a calendar event starts only
	/// for a hermit or a social network's player), starts again so the promotions are read so, and
	/// shows the city once the event's bundle is in.</summary>
	private static JsonObject StartInCity(Action<JsonObject> a_change = null)
	{
		JsonObject player = StartAsSeedPlayer(a_change);
		FirstSessionData.Init();
		GameEventsDispatcher.DispatchHermitWayChosen();
		FirstSessionData.Clear();
		Expect("getCurrentUser", GameHost.Start);
		// Waiting here lets the bundle finish before the city is built, so the scene managers find
		// the event ready.
		Assert.True(EngineHost.RunUntil(() => !CEManager.instance.isLoadingGraphic, 10));
		ShowCity();
		return player;
	}

	private static void ShowCity()
	{
		EngineHost.LoadLevelNow("City");
		EngineHost.RunFrames(3);
	}

	private static T Find<T>() where T : Component
	{
		return (T)GameHost.Find(typeof(T).Name);
	}

	private static BaseWindow ActiveWindow()
	{
		return Singleton<WinManager>.instance.activeWindow;
	}

	private static SpecialOfferWindow OpenOffer()
	{
		GameHost.Execute("tap SpecialOfferButton OnClick");
		return (SpecialOfferWindow)ActiveWindow();
	}

	[Fact]
	public void ItemPacksResolveToTheShopsPacks()
	{
		StartAsSeedPlayer();
		ItemPacks packs = (ItemPacks)Singleton<User>.instance.actionEvents.GetActionEvent(ActionEvent.E_Type.ItemPacks);
		Assert.Equal(new[] { 301, 302 }, packs.GetItems().Select(p => p.id));
		// Assert.Same shows the pack resolves to the shop's own consumable object.
		Assert.Same(Shop.Instance.GetConsumableById(301), packs.GetItems()[0]);
	}

	[Fact]
	public void TheOfferWindowListsTheGoodsAndBuyingForGoldTakesTheGold()
	{
		JsonObject player = StartInCity();
		SpecialOfferWindow window = OpenOffer();
		SpecialOfferSlot[] slots = window.slotGrid.GetComponentsInChildren<SpecialOfferSlot>();
		Assert.Equal(new[] { "Silver", "Tickets", "Sun hat" }, slots.Select(s => s.descriptionLabel.text));
		// A full price of 60 at -50% gives the price of 30.
		Assert.Equal(new[] { "2.5 K", "x10 ", "x1 " }, slots.Select(s => s.ammoLabel.text));
		Assert.Equal(" 60", window.fullPriceNumGoldLabel.text);
		Assert.Equal("-50%", window.discountGoldLabel.text);
		Assert.Equal("Price: 30", window.buyButtonGoldLabel.text);
		int left = Singleton<User>.instance.actionEvents.GetActionEvent(ActionEvent.E_Type.SpecialOffer).GetTime();
		// The timer may lag the event by a second, so either value is accepted.
		Assert.Contains(window.timerLabel.text, new[] { left, left + 1 }.Select(s => FCLocalization.instance.LocalizeTime(s, true)));

		Expect("buySpecialOffer", () => GameHost.Execute("tap SpecialOfferWindow BuyOffer"));
		Assert.Null(ActiveWindow());
		// Buying takes 30 of the seed's 40 gold, adds 10 tickets (8 to 18) and puts item 105 first
		// in the server inventory.
		Assert.Equal(10, Singleton<User>.instance.gold);
		Assert.Equal(18, Singleton<User>.instance.tickets);
		Assert.Equal(105, (int)player["user"]["inventory"][0]);
	}

	[Fact]
	public void AGoldOfferWithTooLittleGoldOpensNotEnoughMoneyAndSendsNothing()
	{
		StartInCity(p => p["user"]["moneyReal"] = 2);
		OpenOffer();
		int from = GameHost.server.log.Count;
		GameHost.Execute("tap SpecialOfferWindow BuyOffer");
		// 2 gold against a price of 30 leaves 28 missing.
		Assert.Contains("NotEnoughMoney(Clone)/amountLabel: 28", GameHost.Screen());
		Assert.DoesNotContain("buySpecialOffer", GameHost.server.log.Skip(from));
	}

	[Fact]
	public void ARealMoneyOfferIsBoughtOnlyWhenTheStoreIsPaid()
	{
		StartInCity(p =>
		{
			JsonNode offer = p["promotions"][OFFER]["params"];
			offer["realMoney"] = true;
			offer["price"] = 499;
			offer["fakePrice"] = 999;
		});
		SpecialOfferWindow window = OpenOffer();
		// Prices are in cents: 999 shows as $9.99 and 499 as $4.99.
		Assert.Equal(" $9.99", window.fullPriceNumLabel.text);
		Assert.Equal("Price: $4.99", window.buyButtonLabel.text);
		GameHost.Execute("tap SpecialOfferWindow BuyOffer");
		// Without a store payment the tap buys nothing: the window stays open and tickets are
		// still 8.
		Assert.Same(window, ActiveWindow());
		Assert.Equal(8, Singleton<User>.instance.tickets);

		float paid = 0f;
		Action<string, float> onPurchase = (currency, price) => paid = price;
		GameEventsDispatcher.OnPurchaseComplete += onPurchase;
		// After Billing.Store.Pay for the offer's product, the same tap buys it. The purchase
		// event reports 4.99, and gold stays 40.
		Billing.Store.Pay("WeekendOffer");
		Expect("buySpecialOffer", () => GameHost.Execute("tap SpecialOfferWindow BuyOffer"));
		// The handler is removed so it does not outlive the test.
		GameEventsDispatcher.OnPurchaseComplete -= onPurchase;
		Assert.Equal(4.99f, paid);
		Assert.Null(ActiveWindow());
		Assert.Equal(40, Singleton<User>.instance.gold);
		Assert.Equal(18, Singleton<User>.instance.tickets);
	}

	[Fact]
	public void TheOurGamesButtonOpensItsNewsAndHidesAfterTwoShows()
	{
		StartAsSeedPlayer();
		ShowCity();
		OurGamesAdButton button = Find<OurGamesAdButton>();
		// The icon arrives some frames after the city loads, so the test waits for a sprite.
		Assert.True(EngineHost.RunUntil(() => button.icon.GetCurrentSpriteDef() != null, 5));
		Assert.Equal("icon_aqua", button.icon.GetCurrentSpriteDef().name);
		for (int i = 0; i < 2; i++)
		{
			Assert.True(button.gameObject.activeSelf);
			GameHost.Execute("tap OurGamesAdButton OnClick");
			Assert.Equal("Install", ((NewsWindow)ActiveWindow()).buttonLabel.text);
			GameHost.Execute("tap NewsWindow OnButtonClick");
			Assert.Equal("games.example/aqua?net=fb&u=501", Application.OpenedUrls.Last());
			Assert.Null(ActiveWindow());
		}
		// After the second show the button hides.
		Assert.False(button.gameObject.activeSelf);
	}

	[Fact]
	public void TheAdCapCountsTheShowsOfTheLast24Hours()
	{
		double now = TimeUtils.GetTimeStampAsDouble();
		// Two stored shows: one 30 hours ago, outside the 24-hour window, and one 10 hours ago.
		// The invariant culture keeps the decimal point in the JSON.
		PlayerPrefs.SetString("our_games_ad_showing_times", string.Format(CultureInfo.InvariantCulture, "[{0},{1}]", now - 30 * 3600, now - 10 * 3600));
		OurGamesAdShowingController controller = new OurGamesAdShowingController();
		Assert.True(controller.canShow);
		controller.OnADShowed();
		// One more show makes two in the last 24 hours, which stops further shows. The new
		// controller at the next line agrees, so the show was saved to PlayerPrefs.
		Assert.False(controller.canShow);
		Assert.False(new OurGamesAdShowingController().canShow);
	}

	[Fact]
	public void TheDecorEventDressesTheScenesUntilItsTimeIsOver()
	{
		// date_finish 90 makes the event end within the limit of 90 given to RunUntil further
		// down.
		StartInCity(p => p["promotions"][DECOR]["date_finish"] = 90L);
		Assert.True(CEManager.instance.graphicIsReady);
		CityEventSceneManager city = Find<CityEventSceneManager>();
		Assert.NotNull(city.cityDecorsVeiwParent.GetComponentInChildren<CityEventDecor>());
		Assert.False(city.defaultSky.enabled);
		Assert.False(city.specialOfferButton.activeSelf);
		Assert.NotNull(city.specialOfferButtonEventRoot.GetComponentInChildren<SpecialOfferButton>());
		Assert.Equal("winter_car", Find<CityCarEventManager>().eventCarView.texture.name);

		SpecialOfferWindow window = OpenOffer();
		Assert.Equal(new Color(0.2f, 0.4f, 0.8f, 1f), window.outterBackgroundSprite.color);
		Assert.Equal(1, window.leftTitleDecor.childCount);
		Assert.Equal(new Color(0.8f, 0.9f, 1f, 1f), window.slotGrid.GetComponentInChildren<SpecialOfferSlot>().background.color);
		window.Close();
		// The show window is built from Resources to check that it also takes the event frame, and
		// it is destroyed afterwards.
		GameObject showWin = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Windows/WinShowWindow"));
		TVShowEventSceneManager show = showWin.GetComponent<TVShowEventSceneManager>();
		Assert.False(show.standartFrame.activeSelf);
		Assert.Equal(1, show.eventRoot.transform.childCount);
		UnityEngine.Object.Destroy(showWin);

		EngineHost.LoadLevelNow("Loading");
		EngineHost.RunFrames(2);
		Assert.Equal("winter_car", Find<LoadingCarEventManager>().eventCarView.sprite2D.texture.name);
		Assert.Equal("winter_back", Find<GameStartEventSceneManager>().sceneBackground.texture.name);

		// Once the event ends, a freshly loaded City has no decor and shows the normal offer
		// button again.
		Assert.True(EngineHost.RunUntil(() => !CEManager.instance.hasActiveEvent, 90));
		EngineHost.LoadLevelNow("City");
		EngineHost.RunFrames(2);
		Assert.Null(Find<CityEventSceneManager>().cityDecorsVeiwParent.GetComponentInChildren<CityEventDecor>());
		Assert.True(Find<CityEventSceneManager>().specialOfferButton.activeSelf);
	}

	[Fact]
	public void TheEventIsKeptOverARestartWhileItLasts()
	{
		JsonObject player = StartInCity();
		Expect("getCurrentUser", GameHost.Start);
		Assert.True(EngineHost.RunUntil(() => CEManager.instance.graphicIsReady, 10));

		// date_finishAt set to the current time makes the event already over at the next start.
		player["promotions"][DECOR]["date_finishAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Expect("getCurrentUser", GameHost.Start);
		Assert.False(CEManager.instance.hasActiveEvent);
	}

	[Fact]
	public void ABundleWithoutTheEventsAssetsIsALoadingError()
	{
		StartAsSeedPlayer();
		// A bundle that exists but holds only {} must fail through OnError and leave the loader no
		// longer in progress.
		GameHost.server.files["bundles/CEBroken"] = Encoding.UTF8.GetBytes("{}");
		CEBundleLoader loader = new CEBundleLoader();
		bool failed = false;
		loader.OnError += () => failed = true;
		loader.Load("CEBroken");
		Assert.True(EngineHost.RunUntil(() => failed, 5));
		Assert.False(loader.inProgress);
	}

	[Fact]
	public void AnEventWhoseBundleTheServerLacksDressesNothingAndTheGameGoesOn()
	{
		StartInCity(p => p["promotions"][DECOR]["params"]["name"] = "CEMissing");
		Assert.False(CEManager.instance.graphicIsReady);
		// A missing bundle leaves the graphics not ready, and no error text appears on screen.
		Assert.DoesNotContain("could not be loaded", GameHost.Screen());
	}

	/// <summary>A new run restores the saved event less the time the game was away; an event with a
	/// minute or less left does not start, nor one for a player who is neither a hermit nor on a
	/// social network.</summary>
	[Fact]
	public void TheEventsTimeRules()
	{
		StartInCity();
		JSONNode save = JSON.Parse(PlayerPrefs.GetString("CEManager.event"));
		// The saved event keeps date_finish close to a day, here between 86300 and 86400.
		Assert.InRange(save["date_finish"].AsInt, 86300, 86400);
		Func<long, bool> restored = away =>
		{
			// Moving save_time back by away leaves date_finish minus away. 100 s left restores the
			// event, 50 s does not, and Reset clears each new manager.
			save["save_time"] = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - away).ToString();
			PlayerPrefs.SetString("CEManager.event", save.ToString());
			CEManager next = new CEManager();
			bool active = next.hasActiveEvent;
			next.Reset();
			return active;
		};
		Assert.True(restored(save["date_finish"].AsInt - 100));
		Assert.False(restored(save["date_finish"].AsInt - 50));

		// An event with 60 left never starts.
		CEManager.instance.ParsePromoJSON(JSON.Parse("[{\"type\":\"DecorAction\",\"date_finish\":60,\"params\":{\"name\":\"CEWinter\"}}]"));
		Assert.False(CEManager.instance.hasActiveEvent);
		// A plain start, with no hermit choice and no social network, starts no event.
		StartAsSeedPlayer();
		Assert.False(CEManager.instance.hasActiveEvent);
	}
}
