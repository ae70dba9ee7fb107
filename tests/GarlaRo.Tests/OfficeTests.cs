/*
 * Checks the office jobs and the training room against the seed player described below, acting
 * through taps and scene shortcuts as a player would. Open starts as that player after an optional
 * edit of the server-side JSON, stores the player object and the current log length in static
 * fields, jumps to a scene and returns its logic component. State, Sent, Slot and the money-window
 * helpers read that shared state, so Open, through Job or Training, must run first in each test.
 * Assertions compare UI objects and labels, the server's stored player JSON and the client
 * singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using ADS;
using SimpleJSON;
using UnityEngine;
using winSystem;
using Xunit;
using static TestGame;

/// <summary>The office and the training room, as the seed's player p1 (level 6, 40 gold, 1500 silver,
/// 8 tickets, skills 4, 3, 5; job 2 "Photo model" active with 1800 s left: profit 150, 120 min).</summary>
public class OfficeTests : IDisposable
{
	public void Dispose()
	{
		ForgetPlayer();
	}

	/// <summary>
	/// Set by Open and read by State and Sent, so both refer to the most recent start.
	/// </summary>
	private static JsonObject sPlayer;
	private static int sLogFrom;

	private static T Open<T>(string a_scene, Action<JsonObject> a_change) where T : Component
	{
		sPlayer = StartAsSeedPlayer(a_change);
		// The log index is taken after the start, so Sent only sees requests made once the scene
		// is reached.
		sLogFrom = GameHost.server.log.Count;
		Singleton<SceneTeleporter>.instance.GoByShortcut(a_scene);
		// Three frames let the scene load and its components start before the lookup by type name.
		EngineHost.RunFrames(3);
		return (T)GameHost.Find(typeof(T).Name);
	}

	private static JobSlot Job(int a_id, Action<JsonObject> a_change = null)
	{
		return Open<OfficeSceneLogic>("OfficeScene", a_change).slotsController.GetSlotById(a_id);
	}

	private static JobSlot Slot(int a_id)
	{
		// Reads a slot from the office that is already open, without starting again as Job does.
		return ((OfficeSceneLogic)GameHost.Find("OfficeSceneLogic")).slotsController.GetSlotById(a_id);
	}

	private static JsonNode State()
	{
		return sPlayer["user"];
	}

	private static bool Sent(string a_request)
	{
		return GameHost.server.log.Skip(sLogFrom).Contains(a_request);
	}

	private static BaseWindow Window()
	{
		return Singleton<WinManager>.instance.activeWindow;
	}

	private static NotEnoughMoney.Info MoneyInfo()
	{
		Assert.Equal(BaseWindow.EType.NotEnoughMoney, Window().windowType);
		// shownInfo is not public, so it is read by reflection. The window type is asserted first
		// so the cast goes to the matching info type.
		return (NotEnoughMoney.Info)typeof(BaseWindow).GetProperty("shownInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window());
	}

	[Fact]
	public void JobsShowLockedOrEnabledAndAStartedOneShowsItsTimer()
	{
		// At level 3 with no active work, slot 2 is locked while slots 1 and 3 offer their start
		// buttons.
		JobSlot first = Job(1, p => { p["user"]["level"] = 3; p.Remove("work"); });
		Assert.True(Slot(2).lockObject.activeSelf && !Slot(2).startWorkButton.gameObject.activeSelf);
		Assert.True(!first.lockObject.activeSelf && first.startWorkButton.gameObject.activeSelf && Slot(3).startWorkButton.gameObject.activeSelf);

		Expect("workStart", () => GameHost.Execute("tap JobSlot StartWork"));
		// After running 1.1 the started work is stored on the server with id 1, and the slot shows
		// its progress bar instead of the start button.
		EngineHost.RunFor(1.1f);
		Assert.Equal(1, (int)sPlayer["work"]["id"]);
		Assert.True(first.progressBar.gameObject.activeSelf && !first.startWorkButton.gameObject.activeSelf);
		// The label may lag timeToFinish by one second, so either value is accepted.
		Assert.Contains(first.timeLabel.text, new[] { 0, 1 }.Select(s => FCLocalization.instance.LocalizeTime(Singleton<Office>.instance.timeToFinish + s, true)));
		// While one job runs, the other slots hide their start buttons.
		Assert.False(Slot(3).startWorkButton.gameObject.activeSelf);
	}

	[Fact]
	public void CancellingAsksAndOnlyYesSendsWorkCancelThenTheSecondJobStartsAgain()
	{
		JobSlot slot = Job(2);
		GameHost.Execute("tap JobSlot#2 StopWork");
		// The second button declines: the dialog closes and the work goes on.
		GameHost.Execute("tap ModalDialog OnSecondButtonClick");
		Assert.Null(Window());
		Assert.True(Singleton<Office>.instance.hasActiveWork);

		GameHost.Execute("tap JobSlot#2 StopWork");
		Expect("workCancel", () => GameHost.Execute("tap ModalDialog OnFirstButtonClick"));
		Assert.Null(sPlayer["work"]);
		Assert.True(slot.startWorkButton.gameObject.activeSelf);
		Expect("workStart", () => GameHost.Execute("tap JobSlot#2 StartWork"));
		Assert.Equal(2, (int)sPlayer["work"]["id"]);
	}

	[Fact]
	public void FinishingEarlyCostsTheFinishPriceAndPays()
	{
		JobSlot slot = Job(2);
		int price = Singleton<Office>.instance.GetActiveWorkFinishPrice();
		Assert.Equal(price.ToString(), slot.priceToFinish.text);
		Expect("workSpeedUp", () => GameHost.Execute("tap JobSlot#2 FinishWork"));
		// Gold drops by the price, and silver gains profit 150 times level 6 = 900, reaching 2400.
		Assert.Equal(new[] { 40 - price, 1500 + 150 * 6 }, new[] { (int)State()["moneyReal"], (int)State()["moneyGame"] });
		Assert.Equal(40 - price, Singleton<User>.instance.gold);
		Assert.True(slot.startWorkButton.gameObject.activeSelf);
	}

	[Fact]
	public void FinishingEarlyWithTooLittleGoldOpensNotEnoughMoney()
	{
		// With 1 gold the window asks for price minus 1 more gold and keeps workSpeedUp as the
		// purchase to retry. Nothing is sent, and the work stays active.
		Job(2, p => p["user"]["moneyReal"] = 1);
		int price = Singleton<Office>.instance.GetActiveWorkFinishPrice();
		GameHost.Execute("tap JobSlot#2 FinishWork");
		NotEnoughMoney window = (NotEnoughMoney)Window();
		Assert.Equal(((price - 1).ToString(), "Gold"), (window.amountLabel.text, window.currencyLabel.text));
		Assert.Equal(RequestBehaviour.Requests.workSpeedUp, MoneyInfo().buyRequest.request);
		Assert.False(Sent("workSpeedUp"));
		Assert.True(Singleton<Office>.instance.hasActiveWork);
	}

	[Fact]
	public void TheFinishPriceIsTheShareLeftTimesProfitToTheFiveElevenths()
	{
		StartAsSeedPlayer();
		Office office = Singleton<Office>.instance;
		office.ParseJobs(JSON.Parse("[{\"id\":7,\"profit\":100,\"length\":60,\"level\":1}]").AsArray);
		// Job 7 has profit 100 and length 60 minutes. 100 to the 5/11 is about 8.1, so 3600 s left
		// (the whole job) gives 8, half of it gives 4, and 60 s left still costs 1.
		foreach ((int left, int price) in new[] { (3600, 8), (1800, 4), (60, 1) })
		{
			office.ParseActiveWork(JSON.Parse("{\"id\":7,\"endIn\":" + left + "}"));
			Assert.Equal(price, office.GetActiveWorkFinishPrice());
		}
	}

	[Fact]
	public void FinishingByAWatchedAdPaysWithoutGold()
	{
		JobSlot slot = Job(2);
		FCAdsManager ads = GameModel.instance.GetAdsManager();
		int limit = ads.GetAdLimit(FCAdsFactory.WORK_SPEEDUP);
		// For this job the ad button is shown in place of the gold finish button.
		Assert.True(slot.adsFinishWorkButton.activeSelf && !slot.finishWorkButton.activeSelf);
		// Log collects what was logged during the tap, which must include the rewarded-ad call.
		List<string> log = Log(() => Expect("workSpeedUp", () => GameHost.Execute("tap JobSlot#2 AdsFinishWork")));
		Assert.Contains("AdColony: ShowV4VC YOUR_ADCOLONY_ZONE_ID popup True", log);
		// The ad finishes the work without gold: gold stays 40, silver gains 900, and one show is
		// taken from the ad limit.
		Assert.Equal(new[] { 40, 1500 + 150 * 6 }, new[] { (int)State()["moneyReal"], (int)State()["moneyGame"] });
		Assert.Equal(limit - 1, ads.GetAdLimit(FCAdsFactory.WORK_SPEEDUP));
		Assert.True(slot.startWorkButton.gameObject.activeSelf);
	}

	[Fact]
	public void AFinishedJobsPayIsCollectedAndTheCounterRises()
	{
		// endIn 0 makes the seed's job already finished at the start, so the take-money button
		// shows.
		JobSlot slot = Job(2, p => p["work"]["endIn"] = 0L);
		Assert.True(slot.takeMoneyButton.activeSelf);
		Expect("receiveWorkBonus", () => GameHost.Execute("tap JobSlot#2 TakeMoney"));
		Assert.Equal(2400, (int)State()["moneyGame"]);
		// The silver counter may reach 2400 some frames later, so the test waits for it.
		Assert.True(EngineHost.RunUntil(() => ((TopPanelSilverComponent)GameHost.Find("TopPanelSilverComponent")).valueLabel.text == "2400", 10));
	}

	private static TrainingTabsRoomLogic Training(Action<JsonObject> a_change = null)
	{
		return Open<TrainingTabsRoomLogic>("TrainingRoom", a_change);
	}

	private static TabPanel Tabs()
	{
		return ((TrainingTabsRoomLogic)GameHost.Find("TrainingTabsRoomLogic")).tabPanelRoot.GetComponentInChildren<TabPanel>();
	}

	private static void OpenTab(int a_tab)
	{
		GameHost.Execute("tap TabPanel OpenTab " + a_tab + " false");
	}

	/// <summary>
	/// Lists the gold slot, then the active slot, then the future slots that are active, each by
	/// its main label.
	/// </summary>
	private static string[] Shown(TrainingTabsRoomLogic a_room)
	{
		return new TrainingLearnSlot[] { a_room.goldSlot, a_room.activeTrainingSlot }
			.Concat(a_room.slotsContainer.GetComponentsInChildren<TrainingLearnSlot>().Where(s => s.gameObject.activeSelf))
			.Select(s => s.mainLabel.text).ToArray();
	}

	[Fact]
	public void EachTabShowsItsGoldActiveAndFutureTrainings()
	{
		TrainingTabsRoomLogic room = Training();
		Assert.Equal(new[] { "Master class", "Posing", "Catwalk" }, Shown(room));
		OpenTab(1);
		Assert.Equal(new[] { "Private tutor", "Reading", "Courses" }, Shown(room));
		OpenTab(2);
		Assert.Equal(new[] { "Party of stars", "Chatting" }, Shown(room));
	}

	[Fact]
	public void TrainingSendsImproveSkillAndRaisesTheSkill()
	{
		TrainingTabsRoomLogic room = Training();
		// The active training uses 100 silver and 1 ticket, and the gold one 10 gold: 40, 1500 and
		// 8 become 30, 1400 and 7. Skill 0 rises from 4 to 10.
		Expect("improveSkill", () => GameHost.Execute("tap TrainingActiveSlot OnClick"));
		Expect("improveSkill", room.goldSlot.OnClick);
		Assert.Equal("[10,3,5]", State()["skills"].ToJsonString());
		Assert.Equal(new[] { 30, 1400, 7 }, new[] { (int)State()["moneyReal"], (int)State()["moneyGame"], (int)State()["tickets"] });
		Assert.Equal(10, Singleton<User>.instance.playerData.basicK);
		Assert.Equal("9 " + FCLocalization.instance.GetStr("ET_OF") + " 19", room.activeTrainingSlot.progressLabel.text);
	}

	[Fact]
	public void TooFewTicketsShowTheHintAndFlashTheGoldSlotsArrow()
	{
		TrainingTabsRoomLogic room = Training(p => p["user"]["tickets"] = 0);
		room.goldSlot.guideArrow.gameObject.SetActive(false); // hidden in the scene, as authored
		room.activeTrainingSlot.OnClick();
		UILabel hint = PermanentWindows.instance.notificationHint.label;
		Assert.True(hint.gameObject.activeSelf);
		Assert.Equal(FCLocalization.instance.GetStr("ET_NOT_ENOUGH_TICKETS"), hint.text);
		Assert.True(room.goldSlot.guideArrow.gameObject.activeSelf);
		// The arrow is hidden again once 2.1 has run.
		EngineHost.RunFor(2.1f);
		Assert.False(room.goldSlot.guideArrow.gameObject.activeSelf);
		Assert.False(Sent("improveSkill"));
	}

	[Fact]
	public void TrainingWithTooLittleGoldOrSilverOpensNotEnoughMoney()
	{
		// With 4 gold the gold training lacks 6 gold, so it costs 10. With 60 silver the active
		// one lacks 40, so it costs 100, matching the costs in the training test above.
		TrainingTabsRoomLogic room = Training(p => { p["user"]["moneyReal"] = 4; p["user"]["moneyGame"] = 60; });
		room.goldSlot.OnClick();
		Assert.Equal((6, true), (MoneyInfo().amount, MoneyInfo().isGold));
		Assert.Equal(RequestBehaviour.Requests.improveSkill, MoneyInfo().buyRequest.request);
		Window().Close();
		room.activeTrainingSlot.OnClick();
		Assert.Equal((40, false), (MoneyInfo().amount, MoneyInfo().isGold));
		Assert.False(Sent("improveSkill"));
	}

	[Fact]
	public void ATabWithNoTrainingShowsTheEmptyView()
	{
		// With the third skill at 25, tab 2 has nothing to train, so the empty view replaces the
		// active slot.
		TrainingTabsRoomLogic room = Training(p => p["user"]["skills"][2] = 25);
		OpenTab(2);
		Assert.True(room.emptyTabView.gameObject.activeSelf && !room.activeTrainingSlot.gameObject.activeSelf);
		Assert.Equal(FCLocalization.instance.GetStr("ET_NO_ACTIVE_TRAINING_STYLE"), room.emptyTabView.label.text);
	}

	[Fact]
	public void TheLastTabIsRestoredOnReturn()
	{
		Training();
		OpenTab(2);
		// Going to the office and back through the back button must reopen tab 2, whose gold
		// training is Party of stars.
		Singleton<SceneTeleporter>.instance.GoByShortcut("OfficeScene");
		EngineHost.RunFrames(3);
		GameHost.Execute("tap BackButton OnClick");
		EngineHost.RunFrames(3);
		TrainingTabsRoomLogic room = (TrainingTabsRoomLogic)GameHost.Find("TrainingTabsRoomLogic");
		Assert.Equal(2, Tabs().iconIndex);
		Assert.Equal("Party of stars", room.goldSlot.mainLabel.text);
	}
}
