/*
 * Checks content loading: the data manager's init, server bundles, the sprite collections that
 * CollectionManager loads and releases as sprites use them, localisation, and the low-memory
 * logic. Players come from the test server's seed, and bundle sizes are summed from its file
 * table. Restarts are counted through GameModel's OnGameRestart. Several tests change process-wide
 * state (system memory size, the player's language, the quitting flag) and set it back in finally
 * so later tests start as before.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Gallator.Utils.System.LowMemory;
using Gallator.Utils.System.LowMemory.Checker;
using UnityEngine;
using Xunit;
using static TestGame;

public class ContentTests : IDisposable
{
	public void Dispose()
	{
		ForgetPlayer();
	}

	private static long BundleSizes(params string[] names)
	{
		// Total length, as a long, of the named files under bundles/ on the test server.
		return names.Sum(n => (long)GameHost.server.files["bundles/" + n].Length);
	}

	private static int CountRestarts(Action a_action, float a_seconds)
	{
		// The handler counts every restart until it is removed after the wait, so restarts that
		// come later than a_seconds are not counted.
		int restarts = 0;
		Action onRestart = () => restarts++;
		GameModel.instance.OnGameRestart += onRestart;
		a_action();
		EngineHost.RunFor(a_seconds);
		GameModel.instance.OnGameRestart -= onRestart;
		return restarts;
	}

	private static bool CollectionLoaded(string a_name)
	{
		// A loaded collection appears as an object named _loaded_collection__ plus its name, so
		// the absence of that object means the collection has been released.
		return EngineHost.AllObjects.Any(go => go.name == "_loaded_collection__" + a_name);
	}

	[Fact]
	public void DataManagerInitLoadsContentListCollectionsAndShop()
	{
		StartAsSeedPlayer();
		Assert.True(GameModel.instance.dataManager.inited);
		Assert.True(CollectionManager.SpriteExist("organ_202"));
		Assert.False(CollectionManager.SpriteExist("no_such_sprite"));
		Assert.NotNull(Shop.Instance.GetClothById(101));
	}

	[Fact]
	public void ServerBundlesLoadByFirstSessionSexAndAll()
	{
		StartAsSeedPlayer();
		DataManager dm = GameModel.instance.dataManager;
		// The arguments (false, true, true) load the first-session bundles for one sex: Body_M,
		// Clothes and Organs. overallSize holds their total before any of them has loaded.
		dm.LoadServerBundles(false, true, true);
		Assert.True(dm.isBundlesLoading);
		Assert.Equal(BundleSizes("Body_M", "Clothes", "Organs"), dm.overallSize);
		Assert.True(EngineHost.RunUntil(() => !dm.isBundlesLoading, 5));
		Assert.Equal(DataManager.EBundleLoadFilter.FirstSessionUserSex, dm.bundlesLoadedState);
		Assert.Equal(dm.overallSize, dm.loadedSize);

		// With (true, true, null) both bodies are included. Background loading drops to Low while
		// the bundles load and returns to Normal afterwards.
		dm.LoadServerBundles(true, true, null);
		Assert.Equal(BundleSizes("Body_F", "Body_M", "Clothes", "Organs"), dm.overallSize);
		Assert.Equal(ThreadPriority.Low, Application.backgroundLoadingPriority);
		Assert.True(EngineHost.RunUntil(() => !dm.isBundlesLoading, 5));
		Assert.Equal(DataManager.EBundleLoadFilter.FirstSessionAll, dm.bundlesLoadedState);
		Assert.Equal(ThreadPriority.Normal, Application.backgroundLoadingPriority);

		// With (false, false, null) every collection in the seed loads, and loadedSize equals the
		// size of all of them together.
		dm.LoadServerBundles(false, false, null);
		Assert.True(EngineHost.RunUntil(() => dm.isAllBundlesLoaded, 5));
		Assert.Equal(BundleSizes(((JsonObject)GameHost.server.seed["content"]["collections"]).Select(p => p.Key).ToArray()), dm.loadedSize);
	}

	[Fact]
	public void RefusedBundleOffersRestartWhichDropsTheWindowsThatWaited()
	{
		GameHost.StartServer();
		JsonObject collections = (JsonObject)GameHost.server.seed["content"]["collections"];
		// Adds a first-session collection whose file the server removes once the client sends
		// sysMetaInfoMobile, so that bundle cannot be downloaded.
		collections["Refused"] = new JsonObject { ["sprites"] = new JsonArray("refused_1"), ["firstSession"] = true };
		Action<string> refuse = line =>
		{
			if (line.StartsWith("sysMetaInfoMobile"))
			{
				GameHost.server.files.Remove("bundles/Refused");
			}
		};
		GameHost.server.OnRequest += refuse;
		// The daily bonus is asked for once a run of the game: this start counts as a new run.
		typeof(DailyBonus).GetField("mOpenDailyRequest", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Singleton<DailyBonus>.instance, false);
		try
		{
			StartAsNewGuest();
			EngineHost.RunFor(1f);
			// The failed bundle shows an error dialog. Its first button restarts the game, after
			// which only one ModalDialog is open and the windows that were waiting are gone.
			Assert.Contains("The game content could not be loaded.", GameHost.Screen());
			GameHost.Execute("tap ModalDialog OnFirstButtonClick");
			Assert.Equal(new[] { winSystem.BaseWindow.EType.ModalDialog }, Singleton<winSystem.WinManager>.instance.openedWindows.Select(w => w.windowType));
		}
		finally
		{
			// Both the hook and the extra collection are removed, so the shared seed is unchanged
			// for later tests.
			GameHost.server.OnRequest -= refuse;
			collections.Remove("Refused");
		}
	}

	[Fact]
	public void DrawImageSetsTheSpriteOnceItsCollectionIsLoadedAndReusesIt()
	{
		StartAsSeedPlayer();
		tk2dSprite first = new GameObject("first").AddComponent<tk2dSprite>();
		tk2dSprite second = new GameObject("second").AddComponent<tk2dSprite>();
		tk2dBaseSprite drawn = null;

		CollectionManager.DrawImage(first, "cloth_103", s => drawn = s);
		// The first draw from a collection is not immediate: the callback fires only after two
		// frames.
		Assert.Null(drawn);
		EngineHost.RunFrames(2);
		Assert.Same(first, drawn);
		Assert.Equal("cloth_103", first.GetCurrentSpriteDef().name);

		// A second sprite from the now-loaded Clothes collection draws at once and shares the same
		// collection object.
		CollectionManager.DrawImage(second, "cloth_104", s => drawn = s);
		Assert.Same(second, drawn);
		Assert.Same(first.Collection, second.Collection);
		Assert.Equal("Clothes", second.Collection.spriteCollectionName);
	}

	[Fact]
	public void DestroyedSpriteReleasesItsCollection()
	{
		StartAsSeedPlayer();
		tk2dSprite sprite = new GameObject("icon").AddComponent<tk2dSprite>();
		CollectionManager.DrawImage(sprite, "organ_201");
		EngineHost.RunFrames(2);
		Assert.True(CollectionLoaded("Organs"));

		// Destroying the only sprite that used Organs releases that collection within three
		// frames.
		UnityEngine.Object.Destroy(sprite.gameObject);
		EngineHost.RunFrames(3);
		Assert.False(CollectionLoaded("Organs"));
	}

	[Fact]
	public void ASpriteRedrawnOrCancelledWhileLoadingReleasesTheCollectionItShowed()
	{
		StartAsSeedPlayer();
		tk2dSprite sprite = new GameObject("icon").AddComponent<tk2dSprite>();
		CollectionManager.DrawImage(sprite, "organ_201");
		EngineHost.RunFrames(2);
		// Redrawing with a Clothes sprite releases Organs, and of two quick redraws only the last
		// one, cloth_104, stays.
		CollectionManager.DrawImage(sprite, "cloth_103");
		CollectionManager.DrawImage(sprite, "cloth_104");
		EngineHost.RunFrames(3);
		Assert.Equal("cloth_104", sprite.GetCurrentSpriteDef().name);
		Assert.False(CollectionLoaded("Organs"));

		CollectionManager.DrawImage(sprite, "organ_201");
		// Cancelling while organ_201 loads leaves the sprite with nothing, so Clothes, which it
		// showed before, is released too.
		CollectionManager.CancelSprite(sprite);
		EngineHost.RunFrames(3);
		Assert.False(CollectionLoaded("Clothes"));
	}

	[Fact]
	public void DontUnloadCollectionLivesUntilTheLevelLoadAfterRestart()
	{
		StartAsSeedPlayer();
		tk2dSprite sprite = new GameObject("icon").AddComponent<tk2dSprite>();
		// The last argument, true, keeps IconsTrain loaded after its sprite is destroyed; the
		// collection goes only with the level load that follows RestartGame.
		CollectionManager.DrawImage(sprite, "train_1_a", null, true);
		EngineHost.RunFrames(2);
		UnityEngine.Object.Destroy(sprite.gameObject);
		EngineHost.RunFrames(3);
		Assert.True(CollectionLoaded("IconsTrain"));

		GameModel.RestartGame();
		EngineHost.RunFrames(3);
		Assert.False(CollectionLoaded("IconsTrain"));
	}

	[Fact]
	public void LocalizedTexts()
	{
		StartAsSeedPlayer();
		FCLocalization loc = FCLocalization.instance;
		Assert.Equal("OK", loc.GetStr("ET_OK"));
		// A missing key comes back as the key itself.
		Assert.Equal("ET_NO_SUCH_KEY", loc.GetStr("ET_NO_SUCH_KEY"));
		Assert.StartsWith("The social network", loc.GetStr("ET_SOCIAL_NETWORK_ERROR_NOT_REACHABLE"));
		// 3725 s is 1 h 2 min 5 s. 90061 s is one day (86400 s) plus 3661 s, shown as 1d 01:01:01.
		Assert.Equal("01:02:05", loc.LocalizeTime(3725));
		Assert.Equal("1d 01:01:01", loc.LocalizeTime(90061));
		// #username# is replaced with the seed player's name, Anna.
		Assert.Equal("Hi, Anna!", FCLocalization.ReplaceUserName("Hi, #username#!"));
	}

	[Fact]
	public void LoginInAnotherLanguageSwitchesTheLocaleAndRestarts()
	{
		JsonObject player = StartAsSeedPlayer();
		player["language"] = "ru";
		try
		{
			// With ru set on the server, one RestartGame leads to two restarts in total, after
			// which the Russian strings are in use.
			Assert.Equal(2, CountRestarts(GameModel.RestartGame, 3f));
			Assert.Equal("ОК", FCLocalization.instance.GetStr("ET_OK"));
		}
		finally
		{
			// English is restored and one more restart is run, so the following tests see English.
			player["language"] = "en";
			CountRestarts(GameModel.RestartGame, 3f);
		}
	}

	[Fact]
	public void SwitchLocaleFromGameSendsChangeLanguageLoadsAndRestarts()
	{
		JsonObject player = StartAsSeedPlayer();
		try
		{
			// Switching from the game restarts once and sends the new language, which the server's
			// player record then holds.
			Assert.Equal(1, CountRestarts(() => FCLocalizationGameSwitcher.SwitchLocaleFromGame(SystemLanguage.Russian), 2f));
			Assert.Equal("ru", (string)player["language"]);
			Assert.Equal(SystemLanguage.Russian, Singleton<LocalizationManager>.instance.currentLocale);
		}
		finally
		{
			FCLocalizationGameSwitcher.SwitchLocaleFromGame(SystemLanguage.English);
			EngineHost.RunFor(2f);
		}
	}

	[Fact]
	public void AfterACrashTheCityShowsTheLowMemoryAlertOnlyOnALowMemoryDeviceAndNotAfterAQuit()
	{
		StartAsSeedPlayer();
		try
		{
			foreach (int memory in new[] { 2048, 512 })
			{
				// The crash flag is set as if the last run ended while still running. After a new
				// start the alert shows only when memory is below 1024: shown for 512, not for
				// 2048.
				PlayerPrefs.SetInt("MemoryCrashDetector.running", 1);
				SystemInfo.systemMemorySize = memory;
				LowMemoryLogic.Init();
				Expect("getABTests", GameHost.Start);
				Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "City", 5));
				EngineHost.RunFrames(3);
				Assert.Equal(memory < 1024, GameHost.Screen().Contains("Your device is low on memory."));
			}

			CloseWindows();
			// After a quit, the crash check opens no window.
			GameHost.Execute("quit");
			LowMemoryLogic.Init();
			LowMemoryLogic.ShowMessageIfNeeded();
			Assert.Empty(Singleton<winSystem.WinManager>.instance.openedWindows);
		}
		finally
		{
			// The appQuitting flag is reset through reflection, and memory is set back to 2048
			// before init runs again.
			typeof(EventDispatcher).GetProperty("appQuitting").SetValue(null, false);
			SystemInfo.systemMemorySize = 2048;
			LowMemoryLogic.Init();
		}
	}

	[Fact]
	public void LowMemorySettingsTurnAnimationsOff()
	{
		try
		{
			SystemInfo.systemMemorySize = 512;
			LowMemoryLogic.Init();
			LowMemorySettings.Init();
			// At 512 MB animations are off and windows are destroyed after closing; back at 2048
			// animations are on again.
			Assert.False(Settings.animationsEnabled);
			Assert.True(winSystem.WindowToRegister.destroyAfterClosing);
		}
		finally
		{
			SystemInfo.systemMemorySize = 2048;
			LowMemoryLogic.Init();
			LowMemorySettings.Init();
		}
		Assert.True(Settings.animationsEnabled);
	}

	[Theory]
	[InlineData(512, EMemoryLevel.Low)]
	[InlineData(768, EMemoryLevel.BelowNormal)]
	[InlineData(1024, EMemoryLevel.Normal)]
	[InlineData(1025, EMemoryLevel.High)]
	public void MemoryLevelThresholds(int a_megabytes, EMemoryLevel a_level)
	{
		// The expected levels are 512 Low, 768 BelowNormal, 1024 Normal and 1025 High, so 1024
		// still counts as Normal.
		SystemInfo.systemMemorySize = a_megabytes;
		Assert.Equal(a_level, new SystemInfoMemoryChecker().memoryLevel);
		SystemInfo.systemMemorySize = 2048;
	}
}
