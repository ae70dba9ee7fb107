/*
 * Runs the tops scene against the host's ranking data: the seed player's level ranking, a weekly
 * challenge tab, the award window for an ended challenge, and the visit button. Scenes are
 * registered fresh, and the scene is entered through the data manager. Rows are read back as
 * place, change, name, score and reward strings, so a whole ranking compares in one assert.
 * Requests counts the requests of one name in the server log after a given index, which lets tests
 * check how often something was asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GarlaRo.Tops.Game;
using GarlaRo.Tops.Interface;
using GarlaRo.Tops.Interface.Award;
using GarlaRo.Tops.Logic;
using UnityEngine;
using winSystem;
using Xunit;
using static TestGame;

public class TopsTests : IDisposable
{
	public void Dispose()
	{
		ForgetPlayer();
	}

	/// <summary>Starts as the seed's player p1 (Anna: level 6, 320 exp), with the scenes as the host
	/// has them (a test of the windows puts its own scene under the name Tops).</summary>
	private static JsonObject Start()
	{
		// The host's own scenes are registered again because another test can put a test scene
		// under the name Tops.
		GameHost.RegisterScenes();
		return StartAsSeedPlayer();
	}

	private static void GoToTops()
	{
		Expect("topsRankTableCurrent", Singleton<TGDataManager>.instance.GoToTopScene);
	}

	private static T Find<T>() where T : Component
	{
		return (T)GameHost.Find(typeof(T).Name);
	}

	/// <summary>The tab panel made for the tabs (not the one it is copied from).</summary>
	private static TabPanel Tabs()
	{
		return Find<TIMainWindow>().tabParent.GetComponentInChildren<TabPanel>();
	}

	/// <summary>Each row as "place|change|name|score|reward".</summary>
	private static string[] Rows()
	{
		// The reward field is empty when the row's reward view is hidden, so rows without a reward
		// end in a bare bar.
		return Find<TISlotsController>().slotsTable.GetComponentsInChildren<TISlotData>().Select(r => string.Join("|", r.placeLabel.text,
			r.changeLabel.text, r.nameLabel.text, r.scoreLabel.text, r.rewardView.activeSelf ? r.rewardLabel.text : "")).ToArray();
	}

	private static int Requests(string a_name, int a_from)
	{
		// a_from is the log length taken before the action, so only requests made after it count.
		return GameHost.server.log.Skip(a_from).Count(n => n == a_name);
	}

	[Fact]
	public void TheTopsOpenWithATabPerCategoryAndEachTabShowsItsRanking()
	{
		JsonObject player = Start();
		GoToTops();
		Assert.Equal("Tops", EngineHost.CurrentScene);
		Assert.Equal(new[] { "tops_tab_level", "tops_tab_weekly" }, Enumerable.Range(0, 2).Select(i => Tabs().GetIcon(i).GetComponent<TITabIcon>().iconName));
		Assert.Equal(new[] { "1||Kim|9|", "2||Tom|8|", "3||Zoe|6|", "4||Anna|6|" }, Rows().Take(4));

		// Raising the player's level to 10 puts them first. They were fourth, so the change shows
		// +3, and the former leader moves from 1 to 2, showing -1.
		player["user"]["level"] = 10;
		GoToTops();
		Assert.Equal(new[] { "1|+3|Anna|10|", "2|-1|Kim|9|" }, Rows().Take(2));

		Expect("topsRankTableCurrent", () => GameHost.Execute("tap TabPanel OpenTab 1 false"));
		// Only the first three places of the weekly table carry a reward.
		Assert.Equal(new[] { "1||Kim|310|100", "2||Tom|240|50", "3||Sam|120|20", "4||Leo|90|" }, Rows().Take(4));
		Assert.Equal("Weekly challenge", Find<TIChallengeCategoryDesc>().titleLabel.text);

		GameHost.Execute("tap TabPanel OpenTab 0 false");
		// The second toggle opens the social connect window instead of switching, and the toggle
		// stays on the first tab.
		GameHost.Execute("tap TIToggleController OnSecondToggleClick");
		Assert.Equal(BaseWindow.EType.SocialConnect, Singleton<WinManager>.instance.activeWindow.windowType);
		Assert.True(Find<TIToggleController>().isFirstTab);
	}

	[Fact]
	public void LeavingWhileATabLoadsLeavesTheRankingToNoDestroyedWindow()
	{
		Start();
		GoToTops();
		List<string> log = Log(() =>
		{
			// The tab starts loading, and the scene changes before the ranking reply is handled.
			// The log assert checks that the late reply raises no exception.
			Tabs().OpenTab(1, false);
			Expect("topsRankTableCurrent", () => Singleton<SceneTeleporter>.instance.GoByShortcut("City"));
		});
		Assert.Equal("City", EngineHost.CurrentScene);
		Assert.DoesNotContain(log, l => l.Contains("Exception"));
	}

	[Fact]
	public void TheVisitButtonGoesToTheSelectedPlayersHouse()
	{
		Start();
		GoToTops();
		TIMainWindow window = Find<TIMainWindow>();
		// The fourth row is the player's own, and tapping it leaves the visit button hidden.
		// Tapping the first row shows the button, and visiting goes to that player's house.
		GameHost.Execute("tap TISlotData#4 OnClick");
		Assert.False(window.visitButton.activeSelf);
		GameHost.Execute("tap TISlotData OnClick");
		Assert.True(window.visitButton.activeSelf);

		GameHost.Execute("tap TIMainWindow OnVisitButtonClick");
		Assert.Equal("friendHome", EngineHost.CurrentScene);
		Assert.Equal("Kim", Find<HouseSceneLogic>().friendOwner.name);
	}

	[Fact]
	public void TheCityButtonsShortcutsOpenAWorkingTopsScene()
	{
		Start();
		foreach (string shortcut in new[] { "Tops", "TopsThisWeek", "TopsLastWeek" })
		{
			Singleton<SceneTeleporter>.instance.GoByShortcut(shortcut);
			// Each shortcut gets a second to load before its scene and first row are checked.
			EngineHost.RunFor(1f);
			Assert.Equal(shortcut, EngineHost.CurrentScene);
			Assert.Equal("1||Kim|9|", Rows()[0]);
		}
	}

	[Fact]
	public void AnEndedChallengeOpensTheAwardWindowOnceAndCollectingSendsForTheReward()
	{
		JsonObject player = Start();
		int from = GameHost.server.log.Count;
		// The weekly challenge is ended by setting its end time to 0, with a start experience of
		// 0.
		player["tops"]["weekly"]["startExp"] = 0;
		player["tops"]["weekly"]["endAt"] = 0L;
		// The same award told twice: the second is dropped.
		player["pendingEvents"].AsArray().Add(JsonNode.Parse("{\"name\": \"TopReward\", \"top\": \"weekly\", \"place\": 1, \"reward\": {\"gold\": 100}}"));
		GoToTops();
		// The ended challenge is fetched once with topsGetById.
		Assert.Equal(1, Requests("topsGetById", from));
		TIAwardWindow window = (TIAwardWindow)Singleton<WinManager>.instance.openedWindows.Single(w => w.windowType == BaseWindow.EType.TopAwardWindow);
		Assert.Equal("Weekly challenge", window.challengeName.text);
		Assert.Equal(new[] { "100" }, window.rewardRoot.GetComponentInChildren<RewardPanel>().table.GetComponentsInChildren<UILabel>().Select(l => l.text));

		GameHost.Tap("TIAwardWindow", "OnCollectButtonClick");
		EngineHost.RunFrames(10);
		// Collecting adds the reward of 100 to 40 gold. While the counter runs it shows a value
		// strictly between 40 and 140, and a second later it shows 140, matching both the server
		// and the user.
		Assert.InRange(int.Parse(Find<TopPanelGoldComponent>().valueLabel.text), 41, 139);
		Assert.Equal(1, Requests("topsReceiveReward", from));
		EngineHost.RunFor(1f);
		Assert.Equal("140", Find<TopPanelGoldComponent>().valueLabel.text);
		Assert.Equal(140, (int)player["user"]["moneyReal"]);
		Assert.Equal(140, Singleton<User>.instance.gold);
		Assert.Empty(Singleton<WinManager>.instance.openedWindows);

		GameHost.Execute("tap TabPanel OpenTab 1 false");
		Expect("topsRankTablePrevious", () => GameHost.Execute("tap TIToggleController OnSecondToggleClick"));
		// Last week's table shows the player first with 320, which is the 320 exp minus a start
		// experience of 0.
		Assert.Equal(new[] { "1||Anna|320|100", "2||Kim|310|50" }, Rows().Take(2));
	}

	[Fact]
	public void RankingRepliesFillTheCategoriesInTheOrderAskedAndARankingIsAskedForOnce()
	{
		Start();
		int from = GameHost.server.log.Count;
		IList<TLCategoryPair> categories = Singleton<TGDataManager>.instance.allData.allCategories;
		// Category 1 is asked twice and category 0 once, out of order, yet only two requests go
		// out. Each reply lands in the category that asked: 310 for the weekly ranking and 9 for
		// the level ranking.
		categories[1].LoadCategory(true);
		categories[0].LoadCategory(true);
		categories[1].LoadCategory(true);
		EngineHost.RunFor(1f);
		Assert.Equal(2, Requests("topsRankTableCurrent", from));
		Assert.Equal(310, categories[1].firstCategory.allPlayers.First().score);
		Assert.Equal(9, categories[0].firstCategory.allPlayers.First().score);
		Assert.Equal(categories[0].firstCategory.allPlayers.Count(), categories[1].firstCategory.allPlayers.Count());
	}
}
