/*
 * Drives the storage and buff shop window through the running game host. A seed player is started,
 * the city is loaded and the window is shown, then slots are looked up in the active tab by their
 * object names, which are the item ids. Every request the server gets is recorded in mRequests
 * through the OnRequest event, so a test can check what a click sent. The list belongs to one test
 * instance, because xUnit builds a new instance for each test. Dispose detaches the recorder and
 * forgets the player, so the next test starts from the seed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using winSystem;
using Xunit;
using static TestGame;

public class StorageTests : IDisposable
{
	/// <summary>
	/// Filled in arrival order by the server's OnRequest event. Tests read its last entry or search
	/// it by request name.
	/// </summary>
	private readonly List<string> mRequests = new List<string>();

	public StorageTests()
	{
		GameHost.StartServer();
		GameHost.server.OnRequest += mRequests.Add;
	}

	public void Dispose()
	{
		// Removing mRequests.Add works because a delegate made from the same method and target
		// compares equal to the one added in the constructor. Without this line, later tests'
		// requests would keep landing in this instance's list.
		GameHost.server.OnRequest -= mRequests.Add;
		ForgetPlayer();
	}

	/// <summary>Starts as the seed's player in the city and opens the storage. Anna owns buffs 401
	/// (level 1, 100 silver, I +2, energy -1) ×2 and 403 (level 2, K -2) ×1, one 403 working, the
	/// energetic 411 and the raw 431 ×3; energy 8 of 10, skills 4, 3, 5, 1500 silver, 40 gold.</summary>
	private static StorageWindow OpenStorage(Action<JsonObject> a_change = null)
	{
		StartAsSeedPlayer(a_change);
		// The scene is loaded only when another one is current, so a test that is already in the
		// city does not reload it.
		if (EngineHost.CurrentScene != "City")
		{
			EngineHost.LoadLevelNow("City");
		}
		return ShowStorage();
	}

	/// <summary>Closes the open windows (the inbox) and opens the storage.</summary>
	private static StorageWindow ShowStorage()
	{
		CloseWindows();
		WinHelper.ShowStorage();
		// Three frames give the window time to build its slots before they are searched.
		EngineHost.RunFrames(3);
		return Storage();
	}

	/// <summary>The open storage: the active window.</summary>
	private static StorageWindow Storage()
	{
		return (StorageWindow)Singleton<WinManager>.instance.activeWindow;
	}

	/// <summary>The active tab's slots, in list order.</summary>
	private static T[] Slots<T>() where T : BaseBuffShopSlot
	{
		return Storage().GetComponentsInChildren<T>();
	}

	private static BuffSlot Slot(int a_id)
	{
		// Single throws if the id is missing or listed twice, so each lookup also checks that the
		// slot appears exactly once.
		return Slots<BuffSlot>().Single(s => s.name == a_id.ToString());
	}

	private static string[] Ids()
	{
		return Slots<BaseBuffShopSlot>().Select(s => s.name).ToArray();
	}

	[Fact]
	public void StorageListsOwnedBuffsByLevelWithPriceCountAndANewSignClearedWhenShown()
	{
		StartAsSeedPlayer();
		// The game last looked at level 1: items of levels 2 to 6 are new.
		PlayerPrefs.SetString("newItems_p1", "1");
		Singleton<User>.instance.newItemsInfo.Reset();
		ShowStorage();

		Assert.Equal(new[] { "401", "403" }, Ids());
		Assert.Equal("100", Slot(401).BuyPrice.text);
		Assert.Equal("x2", Slot(401).slotContent.countLabel.text);
		Assert.Equal("x1", Slot(403).slotContent.countLabel.text);
		// Buff 401 is of level 1, which the game already saw, so it has no sign; 403 is of level 2
		// and has one. The last assert shows that showing the storage marks 403 as seen.
		Assert.False(Slot(401).newSign.activeSelf);
		Assert.True(Slot(403).newSign.activeSelf);
		Assert.False(Singleton<User>.instance.newItemsInfo.IsNew(UserNewItemsInfo.E_Type.Buff, 403));
	}

	[Fact]
	public void TheSwitchButtonGoesToTheBuffShopWhichListsTheItemsOnSaleUpToTheLevel()
	{
		OpenStorage().OpenShop();
		EngineHost.RunFrames(3);

		Assert.Equal("BuffShop", EngineHost.CurrentScene);
		Assert.False(Storage().isStorage);
		// 404 is of level 8, 405 is not on sale, the pack 301 has its own tab.
		Assert.Equal(new[] { "401", "403", "402" }, Ids());
		Assert.True(Slot(402).buyButton.activeSelf);
	}

	[Fact]
	public void BuyingSendsBuffBuyAndTheCountersFallByThePrice()
	{
		OpenStorage().OpenShop();
		EngineHost.RunFrames(3);

		Expect("buffBuy", () => Slot(401).OnBuyClick());
		Assert.Contains("buffBuy 401 ", mRequests.Last());
		// 1500 silver minus the 100 price of buff 401 gives 1400, and the owned count goes from x2
		// to x3. The top panel's counter catches up only after two seconds have run.
		Assert.Equal(1400, Singleton<User>.instance.coin);
		Assert.Equal("x3", Slot(401).slotContent.countLabel.text);
		EngineHost.RunFor(2);
		Assert.Equal("1400", ((TopPanelSilverComponent)GameHost.Find("TopPanelSilverComponent")).valueLabel.text);
	}

	[Fact]
	public void ABuyWithTooLittleMoneyOrWhileOneIsInFlightIsRefused()
	{
		OpenStorage(p => p["user"]["moneyReal"] = 4).OpenShop();
		EngineHost.RunFrames(3);
		// The sound count is taken after opening, so only the sounds of the clicks below are
		// compared.
		int sounds = EngineHost.PlayedSounds.Count;

		Slot(402).OnBuyClick();
		Assert.Equal("button_warning", EngineHost.PlayedSounds.Last());
		Assert.Equal(BaseWindow.EType.NotEnoughMoney, Singleton<WinManager>.instance.activeWindow.windowType);
		Singleton<WinManager>.instance.CloseActiveWindow();

		// Two clicks in a row: the first plays buy_click and sends buffBuy. The second comes while
		// that request is in flight and is refused without a sound, so only one buffBuy reaches
		// the server.
		Slot(401).OnBuyClick();
		Slot(401).OnBuyClick();
		EngineHost.RunFrames(3);
		Assert.Equal(new[] { "button_warning", "buy_click" }, EngineHost.PlayedSounds.Skip(sounds));
		Assert.Single(mRequests, r => r.StartsWith("buffBuy"));
	}

	[Fact]
	public void UsingABuffSendsUseBuffAndShowsTheNotification()
	{
		OpenStorage();

		Expect("useBuff", () => Slot(401).OnUseClick());
		Assert.Contains("useBuff {\"id\":401,\"count\":1,\"location\":\"City\"}", mRequests.Last());
		Assert.Equal("Use it: Coffee", ResourceSingletonBehaviour<PermanentWindows>.instance.notificationHint.label.text);
		// Using one 401 lowers its count from x2 to x1 and energy from 8 to 7, by the buff's
		// energy cost of 1.
		Assert.Equal("x1", Slot(401).slotContent.countLabel.text);
		Assert.Equal(7, Singleton<User>.instance.energy);
	}

	[Fact]
	public void AUseThatTakesAStatBelowOneOrEnergyBelowZeroShowsTheWarningInstead()
	{
		// K 4, the working 403 takes 2 and another would take 2 more.
		OpenStorage(p => p["user"]["energy"] = 0);
		Slot(403).OnUseClick();
		Assert.True(Slot(403).buffWarningHint.hint.activeSelf);
		Assert.Equal("Not enough beauty for it", Slot(403).buffWarningHint.label.text);

		// With energy at 0, the energy cost of 1 of buff 401 would leave -1, so the warning names
		// energy.
		Slot(401).OnUseClick();
		Assert.Equal("Not enough energy for it", Slot(401).buffWarningHint.label.text);
		EngineHost.RunFrames(3);
		Assert.DoesNotContain(mRequests, r => r.StartsWith("useBuff"));
	}

	[Fact]
	public void TheRawTabListsTheRawsAndAPressShowsTheHint()
	{
		OpenStorage().ScrollToTab(3);

		RawSlot raw = Slots<RawSlot>().Single();
		Assert.Equal("3", raw.ammoLabel.text);
		raw.Press();
		RawSlotHint hint = Storage().GetComponentInChildren<BuffSlotRawContainer>().slotHint;
		Assert.True(hint.gameObject.activeSelf);
		Assert.Equal("Fabric", hint.nameLabel.text);
	}

	[Fact]
	public void ScrollToTabAndScrollToItemBringThemIntoView()
	{
		StorageWindow storage = OpenStorage();
		storage.ScrollToTab(1);
		// Tab 1 holds only the energetic 411.
		Assert.Equal(new[] { "411" }, Ids());

		storage.ScrollToTab(0);
		EngineHost.RunFrames(2);
		Transform panel = Slot(403).GetComponentInParent<UIPanel>().transform;
		float from = panel.localPosition.y;
		bool done = false;
		storage.ScrollToItem(403, () => done = true);
		EngineHost.RunFor(2);
		Assert.True(done);
		// The panel is expected to move by 200 units, compared to one decimal place.
		Assert.Equal(200f, panel.localPosition.y - from, 1);
	}

	[Fact]
	public void APredictionThatMissesTheBalanceIsLoggedAndTakenFromTheBalance()
	{
		OpenStorage().OpenShop();
		EngineHost.RunFrames(3);
		List<string> log = Log(() =>
		{
			// The balance falls by 50 silver on the server before the first buy.
			GameHost.server.players["p1"]["user"]["moneyGame"] = 1450;
			Expect("buffBuy", () => Slot(401).OnBuyClick());
			Expect("buffBuy", () => Slot(401).OnBuyClick());
		});
		// The client predicts 1500 minus 100 per buy, but the server started from 1450. The
		// mismatch is logged once, and after two buys the balance is 1450 minus 200, which is
		// 1250, not the predicted 1300.
		Assert.Single(log, l => l.Contains("unpredicted money values"));
		Assert.Equal(1250, Singleton<User>.instance.coin);
	}
}
