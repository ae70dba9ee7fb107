/*
 * Checks the top panel's counters, hints, buttons and new-item signs in the city, and also checks
 * the TopPanelResourceView counting logic on its own. The scene tests start the seed player in the
 * city, find components by type name through the game host and read their labels. Animations are
 * moved along with RunFor or RunFrames before the shown value is compared with the user's real
 * value. The last two tests build a view with a fixed or changing real value and record every
 * value it shows. That lets the order of AddDelta, OnStartAnimation, Reset and CheckRealValue
 * calls be traced number by number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using SimpleJSON;
using UnityEngine;
using Xunit;
using static TestGame;

public class TopPanelTests : IDisposable
{
	public void Dispose()
	{
		ForgetPlayer();
	}

	/// <summary>Starts as the seed's player (see TestGame.StartAsSeedPlayer) and shows the city.</summary>
	private static JsonObject StartInCity(Action<JsonObject> a_change = null)
	{
		JsonObject player = StartAsSeedPlayer(a_change);
		if (EngineHost.CurrentScene != "City")
		{
			EngineHost.LoadLevelNow("City");
		}
		EngineHost.RunFrames(3);
		return player;
	}

	private static T Find<T>() where T : Component
	{
		// The host looks the component up by the name of its type, so T must be the exact
		// component type, not a base class.
		return (T)GameHost.Find(typeof(T).Name);
	}

	private static string Gold()
	{
		return Find<TopPanelGoldComponent>().valueLabel.text;
	}

	private static string[] Hints()
	{
		// Empty labels are skipped, so only hints that carry text are returned.
		return UnityEngine.Object.FindObjectsOfType<HintSystem.AnimatedHint>().Select(h => h.label.text).Where(t => t != "").ToArray();
	}

	[Fact]
	public void CountersShowTheSeedAndAClaimedBonusCountsUp()
	{
		JsonObject player = StartInCity();
		Assert.Equal("40", Gold());
		Assert.Equal("1500", Find<TopPanelSilverComponent>().valueLabel.text);
		Assert.Equal("8", Find<TopPanelTicketsComponent>().valueLabel.text);
		Assert.Equal("6", Find<TopPanelLevelComponent>().valueLabel.text);
		Assert.Equal(0.4f, Find<TopPanelLevelComponent>().expSprite.fillAmount, 3);
		Assert.Equal("23", Find<TopPanelStatWithBonusComponent>().valueLabel.text);

		bool ended = false;
		// A 15-gold animation is started and the admin bonus is claimed. While the animation runs,
		// the gold label is strictly between 40 and 55. After two seconds it shows 55 and the end
		// callback has run.
		TopPanelChangeAnimHelper.AnimUserResource(Find<TopPanelSilverComponent>().transform, new UserResource(UserResource.EType.Gold, "15"), () => ended = true);
		Expect("receiveAdminBonus", () => Singleton<Inbox>.instance.adminBonus.OnGetBonus("gift-1"));
		Assert.InRange(int.Parse(Gold()), 41, 54);

		EngineHost.RunFor(2);
		Assert.Equal("55", Gold());
		Assert.True(ended);
	}

	[Fact]
	public void AShownValueThatDiffersFromTheUserIsASyncError()
	{
		StartInCity();
		List<string> log = Log(() =>
		{
			TopPanelChangeAnimHelper.AnimUserResource(Find<TopPanelGoldComponent>().transform, new UserResource(UserResource.EType.Gold, "15"), null);
			EngineHost.RunFrames(5);
			// The parsed resources give 60 gold while the panel is still animating towards 55, so
			// the shown value no longer matches the user and a sync error is logged. The panel
			// jumps to 60 and stays there after the animation time has passed.
			Singleton<User>.instance.ParseResources(JSON.Parse("{\"moneyReal\":60,\"moneyGame\":1500,\"tickets\":8,\"exp\":320}"));
		});

		Assert.Contains("[TopPanelComponent] resource sync error: Gold", log);
		Assert.Equal("60", Gold());
		EngineHost.RunFor(2);
		Assert.Equal("60", Gold());
	}

	[Fact]
	public void GoldAndSilverGoToTheBuffShopAndHintsSwap()
	{
		StartInCity();
		// The scene is registered only if the host lacks it, since both the gold and silver
		// buttons load it.
		if (!EngineHost.HasScene("BuffShop"))
		{
			EngineHost.RegisterScene("BuffShop");
		}
		GameHost.Execute("tap TopPanelLevelComponent ShowHint");
		Assert.Equal(new[] { "Experience: 180 more to the next level" }, Hints());
		// Showing the tickets hint replaces the level hint, so only one non-empty hint remains,
		// and it sits under the tickets component's hint container.
		GameHost.Execute("tap TopPanelTicketsComponent ShowHint");
		EngineHost.RunFor(1);
		Assert.Equal(new[] { "Tickets let you take part in TV shows" }, Hints());
		Assert.Same(Find<TopPanelTicketsComponent>().hintContainer.transform, UnityEngine.Object.FindObjectsOfType<HintSystem.AnimatedHint>().Single(h => h.label.text != "").transform.parent);

		GameHost.Execute("tap TopPanelGoldComponent OnClick");
		Assert.Equal("BuffShop", EngineHost.CurrentScene);
		EngineHost.LoadLevelNow("City");
		EngineHost.RunFrames(3);
		GameHost.Execute("tap TopPanelSilverComponent OnClick");
		Assert.Equal("BuffShop", EngineHost.CurrentScene);
	}

	[Fact]
	public void OnePlusOneCountsDownAndHidesAtItsEndAndGoldShowsTheSale()
	{
		// The promotion is set to finish 3 seconds out, so after RunFor(4) its panel is hidden.
		StartInCity(p => p["promotions"][0]["date_finish"] = 3L);
		OnePlusOneTopPanelComponent onePlusOne = Find<OnePlusOneTopPanelComponent>();
		ActionEventNS.ActionEvent promotion = Singleton<User>.instance.actionEvents.GetActionEvent(ActionEventNS.ActionEvent.E_Type.OnePlusOne);
		// The label follows the 1-second tick, so it may be a second behind.
		Assert.Contains(onePlusOne.valueLabel.text, new[] { 0, 1 }.Select(s => FCLocalization.instance.LocalizeTime(promotion.GetTime() + s, true)));
		Assert.True(Find<TopPanelGoldComponent>().actionEventSign.activeSelf);
		Assert.False(Find<TopPanelSilverComponent>().actionEventSign.activeSelf);

		EngineHost.RunFor(4);
		Assert.False(onePlusOne.gameObject.activeSelf);
	}

	[Fact]
	public void NewSignsCountTheNewItemsOfTheirTypesAndHideAtZero()
	{
		StartInCity();
		// The game last looked at level 3 (a new run reads that); the seed player is at 6: job 2
		// (level 4), clothes 105 (5) and 102 (6) are new.
		PlayerPrefs.SetString("newItems_p1", "3");
		Singleton<User>.instance.newItemsInfo.Reset();
		EngineHost.LoadLevelNow("City");
		// This hand-made wrapper counts only clothes of level 5, which is 105 alone, so it shows 1
		// while the shops button counts both clothes.
		NewSignWrapperWithLevel level5 = new GameObject("level5").AddComponent<NewSignWrapperWithLevel>();
		level5.signPrefab = Resources.Load<GameObject>("City/NewSign").GetComponent<NewSign>();
		level5.itemTypes = new[] { UserNewItemsInfo.E_Type.Cloth };
		level5.minLevel = 5;
		level5.maxLevel = 5;
		EngineHost.RunFrames(2);
		Assert.Contains("shopsButton/NewSign(Clone)/ammoLabel: 2", GameHost.Screen());
		Assert.Contains("officeButton/NewSign(Clone)/ammoLabel: 1", GameHost.Screen());
		Assert.Equal("1", level5.GetComponentInChildren<NewSign>().ammoLabel.text);

		Singleton<User>.instance.newItemsInfo.RemoveItem(UserNewItemsInfo.E_Type.Cloth, 105);
		// Removing 105 brings the level-5 count to zero, which hides the wrapper, and the shops
		// sign drops from 2 to 1.
		Assert.False(level5.gameObject.activeSelf);
		Assert.Contains("shopsButton/NewSign(Clone)/ammoLabel: 1", GameHost.Screen());
		// Opening the office and going back marks the job as seen, so the office sign is gone.
		GameHost.Execute("tap CityButtonsBehavier ShowOffice");
		GameHost.Execute("tap BackButton OnClick");
		Assert.DoesNotContain("officeButton", GameHost.Screen());

		// The clothes shop's second tab shows 102.
		GameHost.Execute("tap CityButtonsBehavier ShowShop");
		GameHost.Execute("tap ChooseShopDoorHolder OnDoorClick");
		GameHost.Execute("tap ShopItemsView OnTabClick 1");
		Assert.Equal(0, Singleton<User>.instance.newItemsInfo.GetItemsCount(UserNewItemsInfo.E_Type.Cloth));
	}

	[Fact]
	public void TriedOnItemsShowTheirStatBonus()
	{
		StartInCity();
		// Tried top 101 (beauty 12) takes off the worn dress 103 (beauty 15).
		UILabel bonus = Find<TopPanelStatWithBonusComponent>().bonusLabel;
		Assert.True(bonus.gameObject.activeSelf);
		// 12 minus 15 gives -3, shown in red.
		Assert.Equal("-3", bonus.text);
		Assert.Equal(Color.red, bonus.color);

		Singleton<User>.instance.itemsTry.ClearTriedItems();
		Assert.False(bonus.gameObject.activeSelf);
	}

	private static TopPanelResourceView View(Func<int> a_real, List<int> a_shown)
	{
		// The view gets Gold, no target, a callback that records each shown value, and the
		// function giving the real value. Reset(false) then shows the real value once.
		TopPanelResourceView view = new TopPanelResourceView(UserResource.EType.Gold, null, (v, buff) => a_shown.Add(v), a_real);
		view.Reset(false);
		return view;
	}

	[Fact]
	public void DeltasCountOnlyWhileAnAnimationRuns()
	{
		List<int> shown = new List<int>();
		TopPanelResourceView view = View(() => 10, shown);
		// Before OnStartAnimation, the delta of 5 is dropped. Afterwards, deltas of 2 and 3 show
		// 12 and 15 on top of the real 10, and the animation's own 5 is never shown. Reset goes
		// back to 10, and the later delta of 4 is dropped again.
		view.AddDelta(5);
		view.OnStartAnimation(5);
		view.AddDelta(2);
		view.AddDelta(3);
		view.Reset(false);
		view.AddDelta(4);
		Assert.Equal(new[] { 10, 12, 15, 10 }, shown);
	}

	[Fact]
	public void OnlyTheLastStartedAnimationsCheckComparesAndAnErrorShowsTheRealValue()
	{
		int real = 10;
		List<int> shown = new List<int>();
		TopPanelResourceView view = View(() => real, shown);
		// Two animations of 5 from 10 would end at 20, but the real value becomes 18. Only the
		// first CheckRealValue returns true; the second returns false, and the pending flag is
		// cleared.
		view.OnStartAnimation(5);
		view.OnStartAnimation(5);
		real = 18;
		Assert.True(view.waitForCheck);
		Assert.True(view.CheckRealValue());
		Assert.False(view.CheckRealValue());
		Assert.False(view.waitForCheck);

		// After Reset(true), an animation of 2 and its delta bring the count from 18 to 20. The
		// real value is set to 20, and the check returns true.
		view.Reset(true);
		view.OnStartAnimation(2);
		view.AddDelta(2);
		Assert.Equal(new[] { 10, 18, 18 }, shown);
		real = 20;
		Assert.True(view.CheckRealValue());
	}
}
