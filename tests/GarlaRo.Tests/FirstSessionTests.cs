/*
 * Covers a new player's first session: registration after the bundles load, character creation and
 * its hints, the beauty salon and shop tutorials, and the move on to the city. Hints appear in a
 * FirstSessionDialog whose text the dialog property reads, or null when no dialog is open. look
 * holds the player's equipped item ids. CharacterCreationPresenter's static instance is cleared
 * before and after each test, so every test sees the hints from the start.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class FirstSessionTests : IDisposable
{
	public FirstSessionTests()
	{
		ResetHints();
	}

	public void Dispose()
	{
		ResetHints();
		TestGame.ForgetPlayer();
	}

	/// <summary>The hints' presenter lives for the process: each test starts with a fresh one.</summary>
	private static void ResetHints()
	{
		// Sets the private static field sInstance to null.
		typeof(CharacterCreationPresenter).GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	private static string dialog
	{
		get
		{
			winSystem.FirstSessionDialog window = GameHost.Find("FirstSessionDialog") as winSystem.FirstSessionDialog;
			return window == null ? null : window.messageLabel.text;
		}
	}

	private static int[] look
	{
		get { return Singleton<User>.instance.playerData.equipedItemsIds; }
	}

	/// <summary>A new guest's start, until the character creation's first hint shows.</summary>
	private static void StartCreation()
	{
		TestGame.StartAsNewGuest();
		Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "CharacterCreation" && dialog != null, 10));
	}

	private static void Tap(string a_component, string a_handler)
	{
		GameHost.Execute("tap " + a_component + " " + a_handler);
	}

	[Fact]
	public void NewGuestIsRegisteredAfterItsBundlesLoadAndGetsARandomLookAndTheStartHint()
	{
		string progress = null;
		// Records the scene and the progress label at the moment loading completes.
		Action onLoaded = () => progress = EngineHost.CurrentScene + " " + ((LoadBundlesScene)GameHost.Find("LoadBundlesScene")).progressLabel.text;
		LoadBundlesScene.OnLoadingComplete += onLoaded;
		GameHost.StartServer();
		// Only requests from this index on are checked, so requests from earlier tests are
		// ignored.
		int from = GameHost.server.log.Count;
		try
		{
			StartCreation();
		}
		finally
		{
			LoadBundlesScene.OnLoadingComplete -= onLoaded;
		}
		Assert.Equal("LoadBundles 100%", progress);
		string[] sent = GameHost.server.log.Skip(from).ToArray();
		int create = Array.IndexOf(sent, "createUser");
		// The six requests that must directly follow createUser, in this order.
		Assert.Equal(new[] { "createUser", "getCurrentUser", "getBots", "getSkillImprovements", "clearTriedItems", "getABTests" }, sent.Skip(create).Take(6));
		Player player = Singleton<User>.instance.playerData;
		JsonObject user = (JsonObject)GameHost.server.players[player.id]["user"];
		// The guest is stored as "Guest" with sex "f", and every equipped item belongs to the
		// player's sex.
		Assert.Equal("Guest", (string)user["social_name"]);
		Assert.Equal("f", (string)user["sex"]);
		Assert.NotEmpty(look);
		Assert.All(look, id => Assert.Equal(player.sex, Shop.Instance.GetItemById(id).sex));
		Assert.Equal(look, ((NewPlayerView)GameHost.Find("NewPlayerView")).drawer.bindedPlayer.equipedItemsIds);
		Assert.Equal("Create your character", dialog);
	}

	[Fact]
	public void RandomizeChangesTheLookAndCustomizeLeadsThroughTheSalonAndShopTutorialsToTheLookSent()
	{
		StartCreation();
		Tap("FirstSessionDialog", "OnClickBackground");
		int[] first = look;
		// Randomize can return the same look again, so it is tried up to ten times.
		for (int i = 0; i < 10 && look.SequenceEqual(first); i++)
		{
			Tap("CharacterCreationSceneLogic", "Randomize");
		}
		Assert.False(look.SequenceEqual(first));
		Assert.Equal(look, ((NewPlayerView)GameHost.Find("NewPlayerView")).drawer.bindedPlayer.equipedItemsIds);

		Tap("CharacterCreationSceneLogic", "Customize");
		Assert.Equal("BeautyShop", EngineHost.CurrentScene);
		Assert.Equal("Visit the beauty salon", dialog);
		Tap("FirstSessionDialog", "OnClickBackground");
		Tap("ShopSceneLogic", "OnContinueClick");
		Assert.Equal("ClothShop", EngineHost.CurrentScene);
		Assert.Equal("Choose your clothes", dialog);
		Tap("FirstSessionDialog", "OnClickBackground");
		// Leaving the shop sends setStartUserAppearance, and the server must hold the look that
		// was shown.
		TestGame.Expect("setStartUserAppearance", () => Tap("ShopSceneLogic", "OnContinueClick"));
		Assert.Equal(look, GameHost.server.players[Singleton<User>.instance.playerData.id]["user"]["appearance"].AsArray().Select(n => (int)n));
	}

	[Fact]
	public void CreatedCharacterGoesOnToTheCityOnceAndItsNextStartSkipsCreation()
	{
		StartCreation();
		Tap("FirstSessionDialog", "OnClickBackground");
		int cities = 0;
		// Counts the loads of the City scene, so that a second load would show up in the count.
		Action onLoaded = () => cities += EngineHost.CurrentScene == "City" ? 1 : 0;
		Singleton<SceneTeleporter>.instance.OnSceneLoaded += onLoaded;
		try
		{
			Tap("CharacterCreationSceneLogic", "CreateCharacter");
			EngineHost.RunFor(2);
		}
		finally
		{
			Singleton<SceneTeleporter>.instance.OnSceneLoaded -= onLoaded;
		}
		Assert.Equal(1, cities);
		Assert.Equal(look, GameHost.server.players[Singleton<User>.instance.playerData.id]["user"]["appearance"].AsArray().Select(n => (int)n));

		int from = GameHost.server.log.Count;
		// The next start goes to the city without sending createUser.
		TestGame.Expect("getABTests", GameHost.Start);
		Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "City", 5));
		Assert.DoesNotContain("createUser", GameHost.server.log.Skip(from));
	}

	[Fact]
	public void RegisteredPlayerWithoutACharacterCreatesItWithoutRegisteringAgain()
	{
		GameHost.StartServer();
		int from = GameHost.server.log.Count;
		// The seed player is given an empty appearance, so the game opens character creation for a
		// player who is already registered, stored as p1.
		TestGame.StartAsSeedPlayer(p => p["user"]["appearance"] = new JsonArray());
		Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "CharacterCreation" && dialog != null, 10));
		Tap("FirstSessionDialog", "OnClickBackground");
		Tap("CharacterCreationSceneLogic", "CreateCharacter");
		Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "City", 5));
		Assert.DoesNotContain("createUser", GameHost.server.log.Skip(from));
		Assert.Equal(look, GameHost.server.players["p1"]["user"]["appearance"].AsArray().Select(n => (int)n));
	}

	[Fact]
	public void EachHintShowsOnceAndItsBackgroundTapClosesItAndMovesToTheNext()
	{
		StartCreation();
		// A tap on the background closes the hint. Each hint shows only once, so returning to the
		// salon shows nothing.
		Tap("FirstSessionDialog", "OnClickBackground");
		Assert.Null(dialog);
		Tap("CharacterCreationSceneLogic", "Customize");
		Assert.Equal("Visit the beauty salon", dialog);
		Tap("FirstSessionDialog", "OnClickBackground");
		Assert.Null(dialog);
		Tap("BackButton", "OnClick");
		Assert.Equal("CharacterCreation", EngineHost.CurrentScene);
		Assert.Null(dialog);
		Tap("CharacterCreationSceneLogic", "Customize");
		Assert.Equal("BeautyShop", EngineHost.CurrentScene);
		Assert.Null(dialog);
	}
}
