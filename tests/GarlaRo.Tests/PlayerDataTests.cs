/*
 * Reads the seed player's data back through the client. It covers the achievement, daily bonus,
 * inbox and level-up windows built from that data, and the getters of the office, training room,
 * house, tried items, AB tests and promotions. Other tests feed JSON straight to Achievements,
 * DailyBonus, AdminBonus and UserActionEvent to pin their edge cases. Windows are compared through
 * Labels, which lists the non-empty label texts in hierarchy order, so the expected arrays follow
 * the prefab layout. Dispose forgets the player after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using ActionEventNS;
using SimpleJSON;
using UnityEngine;
using Xunit;
using static TestGame;

public class PlayerDataTests : IDisposable
{
	public void Dispose()
	{
		ForgetPlayer();
	}

	/// <summary>The texts of the labels under the window's object, the empty ones left out.</summary>
	private static string[] Labels(Component a_window)
	{
		return a_window.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => t != "").ToArray();
	}

	private static string Gold()
	{
		// Text of the gold counter in the top panel.
		return ((TopPanelGoldComponent)GameHost.Find("TopPanelGoldComponent")).valueLabel.text;
	}

	[Fact]
	public void AchievementsWindowShowsEachAchievementAndClaimsItsWaitingRewards()
	{
		JsonObject player = StartAsSeedPlayer();
		CloseWindows();
		GameHost.Execute("tap CityButtonsBehavier ShowAchivementsWindow");
		winSystem.BaseWindow window = Singleton<winSystem.WinManager>.instance.activeWindow;
		Assert.Equal(new[] { "Stylist", "3", "14/100", "10", "Hard worker", "1", "3/5" }, Labels(window));
		AchivementsControlPanelButton counter = (AchivementsControlPanelButton)GameHost.Find("AchivementsControlPanelButton");

		Expect("receiveAchievementBonus", () => GameHost.Execute("tap AchievementSlot OnClaimClick"));
		// The first claim pays the shown 10 gold (40 to 50). The counter falls to 1, and the next
		// reward shows 20.
		Assert.Equal(("1", "20", "50"), (counter.ammountLabel.text, Labels(window)[3], Gold()));
		Expect("receiveAchievementBonus", () => GameHost.Execute("tap AchievementSlot OnClaimClick"));
		// The second claim pays those 20 (to 70) and the counter label goes away; the server then
		// records 3 claimed for achievement 1.
		Assert.DoesNotContain("ammountLabel", GameHost.Screen());
		Assert.Equal("70", Gold());
		Assert.Equal(3, (int)player["achievements"]["1"]["claimed"]);

		int from = GameHost.server.log.Count;
		GameHost.Execute("tap AchievementSlot#2 OnClaimClick");
		// The second achievement has nothing waiting, so its claim sends no request and the log
		// length stays the same.
		Assert.Equal(from, GameHost.server.log.Count);
	}

	[Fact]
	public void TheCityShowsTheDailyBonusWhichIsClaimedOnce()
	{
		// The window is asked for once a run of the game: this start counts as a new run.
		typeof(DailyBonus).GetField("mOpenDailyRequest", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Singleton<DailyBonus>.instance, false);
		JsonObject player = StartInCity();
		winSystem.DailyBonusWindow window = (winSystem.DailyBonusWindow)Singleton<winSystem.WinManager>.instance.activeWindow;
		// Each day's labels are joined by commas. The today mark sits under day 3, index 2.
		Assert.Equal(new[] { "1", "2", "1,2", "1,3", "3,3" }, window.dayRewards.Select(d => string.Join(",", Labels(d))));
		Assert.Equal(new[] { "1", "2" }, Labels(window.todayReward));
		Assert.Equal(window.dayRewards[2].transform, window.todayMark.transform.parent);

		Expect("receiveDailyBonus", () => GameHost.Execute("tap DailyBonusWindow OnClaimClick"));
		// The claim takes gold from 40 to 41 and tickets from 8 to 10.
		Assert.Equal(("41", "10"), (Gold(), ((TopPanelTicketsComponent)GameHost.Find("TopPanelTicketsComponent")).valueLabel.text));
		// A second claim still sends the request, but neither gold nor tickets change.
		Expect("receiveDailyBonus", Singleton<DailyBonus>.instance.OnRecieveDailyBonus);
		Assert.Equal(("41", 10), (Gold(), Singleton<User>.instance.tickets));
		Assert.True((bool)player["dailyBonus"]["received"]);
	}

	[Fact]
	public void InboxWindowListsTheGiftsAndClaimsThem()
	{
		JsonObject player = StartAsSeedPlayer();
		Inbox inbox = Singleton<Inbox>.instance;
		Assert.Equal(2, inbox.friendsHelp.GetHelpSkill(9001));
		CloseWindows();
		GameHost.Execute("tap CityButtonsBehavier OpenInbox");
		Assert.Equal(new[] { "15", "Leo" }, Labels(Singleton<winSystem.WinManager>.instance.activeWindow));

		// Only the first claim is awaited on the server. After the second claim the inbox is
		// empty, gold is 40 + 15 = 55, and no AdminBonus is left on the server.
		Expect("receiveAdminBonus", () => GameHost.Execute("tap InboxSlot OnClaimClick"));
		GameHost.Execute("tap InboxSlot OnClaimClick");
		Assert.Equal(0, inbox.GetItemsCount());
		Assert.Equal("55", Gold());
		Assert.DoesNotContain(player["inbox"].AsArray(), e => (string)e["class"] == "AdminBonus");
	}

	[Fact]
	public void ALevelUpWaitingAtTheStartShowsTheLevelAndItsRewardsInTheCity()
	{
		StartInCity(p => p["pendingEvents"].AsArray().Add(JsonNode.Parse("{\"name\":\"levelUp\",\"level\":7,\"bonus\":{\"moneyGame\":\"200\",\"moneyReal\":\"2\",\"tickets\":\"3\",\"energy\":\"5\"}}")));
		string[] shown = null;
		// CloseWindows calls the lambda for each window it closes. The ?? keeps the first
		// NewLevelWindow's labels and icon names, so later windows don't overwrite them.
		CloseWindows(w => shown = shown ?? (w is winSystem.NewLevelWindow ? Labels(w).Concat(w.GetComponentsInChildren<ResourceIconDrawer>()
			.Select(i => i.icon.spriteName).Where(n => n != "")).ToArray() : null));
		Assert.Equal(new[] { "7", "200", "2", "3", "5", "icon_silver", "icon_gold", "icon_tickets", "icon_maxenergy" }, shown);
	}

	[Fact]
	public void OtherPartsAreReadBackThroughTheirGetters()
	{
		StartAsSeedPlayer();
		User user = Singleton<User>.instance;
		Office office = Singleton<Office>.instance;
		Assert.Equal(3, office.GetJobs().Count);
		Assert.Equal("Photo model", office.GetActiveWork().name);
		Assert.InRange(office.timeToFinish, 1700, 1800);

		TrainingRoom.Data silver, gold;
		List<TrainingRoom.Data> future;
		Singleton<TrainingRoom>.instance.FillData(0, 5, out silver, out future, out gold);
		Assert.Equal(new[] { 11, 12, 13 }, new[] { gold.id, silver.id, future.Single().id });

		Assert.True(Singleton<ItemCrossTypes>.instance.HasConflicts(Item.E_ItemType.EIT_DRESS, Item.E_ItemType.EIT_TOP));
		Assert.False(Singleton<ItemCrossTypes>.instance.HasConflicts(Item.E_ItemType.EIT_TOP, Item.E_ItemType.EIT_SHOES));

		PlayerHouse.RoomInfo_t kitchen = user.playerData.playerHouse.GetRoomInfo(PlayerRoom.E_RoomTypes.Kitchen);
		Assert.Equal(PlayerHouse.E_RoomState.Opened, kitchen.state);
		Assert.Equal(new[] { 5, 120 }, new[] { kitchen.unlockLevel, kitchen.unlockPrice });

		Assert.Equal(new[] { 101 }, user.itemsTry.GetTryedClothes().Select(i => i.id));
		Assert.Equal(new[] { 201 }, user.itemsTry.GetTryedOrgans().Select(i => i.id));
		Assert.Equal(2, user.itemsTry.getTryedColorBuffCount(4));
		Assert.Equal(1, user.itemsTry.GetTryedItemBuff(103).Single().setId);
		Assert.Equal(new[] { 103, 104 }, user.itemsTry.GetTryedSetData(1).tryedItemsIds);

		Assert.Equal(1, GameModel.instance.abTests.GetTest(ABTests.E_TestTypes.BANK, 0));

		Assert.True(user.actionEvents.HasSales(UserResource.EType.Gold));
		ItemPacks packs = (ItemPacks)user.actionEvents.GetActionEvent(ActionEvent.E_Type.ItemPacks);
		Assert.Equal(new[] { 301, 302 }, packs.GetItems().Select(i => i.id));
		Assert.InRange(user.actionEvents.GetActionEvent(ActionEvent.E_Type.SpecialOffer).GetTime(), 1700, 1800);
		Assert.NotNull(user.actionEvents.GetActionEvent(ActionEvent.E_Type.OurGamesAds));
	}

	[Fact]
	public void AchievementCatalogueStopsAtAnUnknownPeriod()
	{
		Achievements achievements = new Achievements();
		JSONNode list = JSON.Parse("[{\"id\":1,\"iname\":\"a\",\"period\":\"daily\",\"visible\":\"1\",\"endIn\":60},"
			+ "{\"id\":2,\"iname\":\"b\",\"period\":\"always\",\"visible\":\"true\"},"
			+ "{\"id\":3,\"iname\":\"c\",\"period\":\"weekly\",\"visible\":\"1\"},{\"id\":4,\"iname\":\"d\",\"period\":\"always\"}]");

		// Parsing throws at the weekly entry, yet entries 1 and 2, read before it, stay in the
		// catalogue.
		Assert.Throws<ArgumentException>(() => achievements.ParseAchievements(list));

		Assert.Equal(new[] { 1, 2 }, achievements.IterateAllAchievements().Select(a => a.id));
		Assert.Equal(Achievements.E_AchievementPeriod.daily, achievements.FindAchievement("a").period);
		// visible "1" reads as true, but "true" does not.
		Assert.True(achievements.FindAchievement("a").visible);
		Assert.False(achievements.FindAchievement("b").visible);
	}

	[Fact]
	public void DailyBonusWindowIsAskedForOnce()
	{
		StartInCity();
		CloseWindows();
		DailyBonus bonus = new DailyBonus();
		// A newly built DailyBonus opens the window on its first parse only; the second parse must
		// not open it again.
		bonus.Parse(JSON.Parse("{\"days\":1}"), true);
		Assert.Contains(winSystem.BaseWindow.EType.DailyBonus, CloseWindows());
		bonus.Parse(JSON.Parse("{\"days\":2}"), true);
		Assert.DoesNotContain(winSystem.BaseWindow.EType.DailyBonus, CloseWindows());
	}

	[Fact]
	public void AdminBonusCountsNewIdsAndNotClaimedOnes()
	{
		GameHost.Start();
		AdminBonus bonus = new AdminBonus();
		JSONArray events = JSON.Parse("[{\"class\":\"AdminBonus\",\"data\":{\"id\":\"a\",\"bonuses\":[{\"type\":\"silver\",\"value\":\"5\"}]}},"
			+ "{\"class\":\"AdminBonus\",\"data\":{\"id\":\"a\",\"bonuses\":[{\"type\":\"silver\",\"value\":\"6\"}]}},"
			+ "{\"class\":\"AdminBonus\",\"data\":{\"id\":\"b\",\"bonuses\":[{\"type\":\"stars\",\"value\":\"1\"}]}}]").AsArray;
		bonus.ParseEvents(events);
		// Both entries have id a, and a single bonus remains, carrying 6 from the later entry.
		Assert.Equal("6", bonus.AllBonuses().Single().Value.value);

		bonus.OnGetBonus("a");
		// After a is claimed, parsing the same events counts nothing.
		bonus.ParseEvents(events);
		Assert.Equal(0, bonus.GetItemsCount());
	}

	[Fact]
	public void PromotionEndsOnTheTickAfterItsTime()
	{
		GameHost.Start();
		UserActionEvent events = new UserActionEvent();
		events.Parse(JSON.Parse("[{\"name\":\"Bank1Plus1\",\"date_finish\":2,\"params\":{}},"
			+ "{\"type\":\"SpecialOffer\",\"date_finish\":2,\"params\":{\"displayAlways\":true}}]"));
		// Both events end at date_finish 2. The 1+1 sale is still there after 1.5 and gone after
		// 3, while the displayAlways offer stays.
		EngineHost.RunFor(1.5f);
		Assert.NotNull(events.GetActionEvent(ActionEvent.E_Type.OnePlusOne));
		EngineHost.RunFor(1.5f);
		Assert.Null(events.GetActionEvent(ActionEvent.E_Type.OnePlusOne));
		Assert.NotNull(events.GetActionEvent(ActionEvent.E_Type.SpecialOffer));
	}
}
