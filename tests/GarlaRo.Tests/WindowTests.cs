/*
 * Tests the window manager, the modal dialogs and the scene teleporter's history, using small
 * components defined here as the contents of test scenes. HistorySceneLogic saves and restores a
 * string state, and PopController answers whether the back button may leave its scene. TestLoader
 * lets a test decide when a scene's main part finishes. Tests start either in the start scene with
 * no windows, or with these test scenes registered under the game's scene names. Dispose registers
 * the game's scenes again and clears both quit flags that the exit dialog sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scene.History;
using UnityEngine;
using winSystem;
using Xunit;
using static TestGame;

/// <summary>A scene's history object: keeps its state in a field.</summary>
public class HistorySceneLogic : MonoBehaviour, ISHObject
{
	public string state = "";

	private void Start()
	{
		// Registering on Start hands the object to the teleporter, which saves its state when the
		// scene is left and applies the saved state on return.
		Singleton<SceneTeleporter>.instance.OnSceneHistoryObjectLoaded(this);
	}

	public SHData GetCurrentState()
	{
		return new SHData(state);
	}

	public void ApplyState(SHData a_state, bool a_sceneStart)
	{
		// a_sceneStart is not used; the state is replaced whether or not the scene is just
		// starting.
		state = a_state.data;
	}
}

/// <summary>A scene's controller that may keep the scene when the back button is pressed.</summary>
public class PopController : MonoBehaviour, IPushableViewController
{
	public bool shouldPop;
	/// <summary>
	/// Counts WillPopCurrensScene calls, so a test can see that the controller was asked before a
	/// back step.
	/// </summary>
	public int asked;

	public void WillPopCurrensScene()
	{
		asked++;
	}

	public bool ShouldPopCurrentScene()
	{
		// While this is false, the back button stays on the scene.
		return shouldPop;
	}

	public void DidPopCurrensScene()
	{
	}
}

/// <summary>A scene's loader that finishes its main part when told.</summary>
public class TestLoader : ObjectsLoadingManager
{
	public bool setUp;

	protected override void OnSceneLoadFinish()
	{
		// Records the call so a test can check that the scene load got this far before Finish was
		// called.
		setUp = true;
	}

	public void Finish()
	{
		// The scene's load is reported only after this is set, as the test at the end of this
		// class shows.
		mainPartFinished = true;
	}
}

public class WindowTests : IDisposable
{
	/// <summary>Puts the game's scenes back in place of the test scenes, and takes back the quit
	/// that the exit window's "yes" asked for (the engine's and the game's flags).</summary>
	public void Dispose()
	{
		GameHost.RegisterScenes();
		EngineHost.QuitRequested = false;
		// appQuitting is a static property set through reflection, hence the null target.
		typeof(EventDispatcher).GetProperty("appQuitting").SetValue(null, false);
	}

	private static WinManager windows
	{
		get { return Singleton<WinManager>.instance; }
	}

	private static SceneTeleporter teleporter
	{
		get { return Singleton<SceneTeleporter>.instance; }
	}

	private static BaseWindow.EType[] Opened()
	{
		return windows.openedWindows.Select(w => w.windowType).ToArray();
	}

	/// <summary>The game started and logged in, without the windows that the login opened.</summary>
	private static void StartWithoutWindows()
	{
		StartAsSeedPlayer();
		EngineHost.LoadLevelNow(GameModel.START_SCENE);
		// Reset drops the windows the login opened, and one frame lets the change settle.
		windows.Reset();
		EngineHost.Frame();
	}

	/// <summary>The game started, with test scenes and the permanent windows (and their back button).</summary>
	private static void StartWithScenes()
	{
		StartWithoutWindows();
		// Each test scene gets the named component, so City and House keep a history state,
		// ChooseShop can refuse to pop, and Tops loads with a TestLoader.
		EngineHost.RegisterScene("City", "HistorySceneLogic");
		EngineHost.RegisterScene("House", "HistorySceneLogic");
		EngineHost.RegisterScene("ChooseShop", "PopController");
		EngineHost.RegisterScene("Tops", "TestLoader");
		Assert.NotNull(PermanentWindows.instance);
	}

	private static void Go(string a_shortcut)
	{
		teleporter.GoByShortcut(a_shortcut);
		// One second of frames lets the load finish before the test reads the scene.
		EngineHost.RunFor(1f);
	}

	[Fact]
	public void InfoMessageShowsItsTextAndButtonsAndATapRunsTheActionAndCloses()
	{
		StartWithoutWindows();
		int yes = 0;
		WinHelper.ShowInfoMessageWithAction("ET_WORK_CANCEL_CONFIRM", "ET_YES", () => yes++, "ET_NO", () => { });
		string screen = GameHost.Screen();
		Assert.Contains("== windows: ModalDialog ==", screen);
		foreach (string tag in new[] { "ET_WORK_CANCEL_CONFIRM", "ET_YES", "ET_NO" })
		{
			// Carriage returns are removed so each localized text is matched as a whole line that
			// ends in a newline.
			Assert.Contains(": " + Singleton<FCLocalization>.instance.GetStr(tag) + "\n", screen.Replace("\r", ""));
		}

		GameHost.Execute("tap ModalDialog OnFirstButtonClick");
		Assert.Equal(1, yes);
		Assert.Empty(windows.openedWindows);

		WinHelper.ShowInfoMessage("ET_WILL_BE_AVAILABLE_SOON");
		// A message without a second action hides the second button.
		Assert.False(((ModalDialog)windows.activeWindow).secondButton.gameObject.activeSelf);
		GameHost.Execute("tap ModalDialog OnFirstButtonClick");
		Assert.Empty(windows.openedWindows);
	}

	[Fact]
	public void ExitWindowsNoClosesItAndYesQuits()
	{
		StartWithoutWindows();
		GameHost.Execute("tap BackButton OnClick");
		Assert.Equal("Do you want to quit the game?", ((ModalDialog)windows.activeWindow).textLabel.text);
		GameHost.Execute("tap ModalDialog OnFirstButtonClick");
		Assert.Empty(windows.openedWindows);
		Assert.False(EngineHost.QuitRequested);

		WinHelper.ShowExitWindow();
		// The second button is yes: the tap returns false and a quit is requested, which Dispose
		// undoes.
		Assert.False(GameHost.Execute("tap ModalDialog OnSecondButtonClick"));
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void UpdateWindowShowsItsLinesOpensTheStoreAndLaterCloses()
	{
		StartWithoutWindows();
		WinHelper.ShowUpdateGameWindow("http://img.example/update.png", false, "New shows", "New clothes");
		string screen = GameHost.Screen();
		Assert.Contains("== windows: UpdateGameWindow ==", screen);
		Assert.Contains(": New shows", screen);
		Assert.Contains(": New clothes", screen);

		GameHost.Execute("tap UpdateGameWindow UpdateGameNow");
		Assert.Equal("market://details?id=com.ixvevik.garlaro", Application.OpenedUrls.Last());
		GameHost.Execute("tap UpdateGameWindow UpdateGameLater");
		Assert.Empty(windows.openedWindows);

		WinHelper.ShowUpdateGameWindow("", true, "Must update");
		// A forced update has no later button.
		Assert.False(((UpdateGameWindow)windows.activeWindow).updateGameLaterButton.activeSelf);
	}

	[Fact]
	public void EachShowOpensAWindowOfItsTypeAndItsClosingIsReported()
	{
		StartWithoutWindows();
		var shows = new (Action show, BaseWindow.EType type)[]
		{
			(WinHelper.OpenInbox, BaseWindow.EType.Inbox),
			(WinHelper.ShowDailyBonus, BaseWindow.EType.DailyBonus),
			(WinHelper.ShowRateUsWindow, BaseWindow.EType.RateUsWindow),
			(WinHelper.ShowSettingsWindow, BaseWindow.EType.SettingsWindow),
			(WinHelper.ShowSwithLocaleWindow, BaseWindow.EType.SwitchLocaleWindow),
			(WinHelper.ShowSupportWindow, BaseWindow.EType.HelpWindow),
			(() => WinHelper.ShowBuyEnergyWindow(2), BaseWindow.EType.BuyEnergy),
			(() => WinHelper.ShowSellItemWindow(40, null), BaseWindow.EType.SellItemWindow),
			(() => WinHelper.NotEnoughMoney(40, true, null), BaseWindow.EType.NotEnoughMoney),
			(() => WinHelper.ShowAchievements(Singleton<User>.instance.playerData, true), BaseWindow.EType.Achievements),
			(() => WinHelper.ShowCraft(null, null, null, null), BaseWindow.EType.CraftWindow),
			(() => WinHelper.ShowRoomUnlockWindow(PlayerRoom.E_RoomTypes.Kitchen, default), BaseWindow.EType.RoomUnlockWindow),
			(() => WinHelper.ShowPurchaseResultWindow(true, new UserResource[0]), BaseWindow.EType.PurchaseResultWindow),
			(() => WinHelper.ShowHSSellWindow(30, "", null), BaseWindow.EType.HSSellWindow)
		};
		List<BaseWindow.EType> closed = new List<BaseWindow.EType>();
		Action<BaseWindow.EType> onClosed = closed.Add;
		// The handler is kept in a variable so the same delegate is removed in finally, even when
		// an assert fails.
		windows.OnWindowClosed += onClosed;
		try
		{
			foreach (var s in shows)
			{
				s.show();
				Assert.Equal(new[] { s.type }, Opened());
				windows.CloseActiveWindow();
			}
		}
		finally
		{
			windows.OnWindowClosed -= onClosed;
		}
		// Closing reports each type in the order the windows were shown.
		Assert.Equal(shows.Select(s => s.type), closed);
	}

	[Fact]
	public void AWindowWaitsUnlessUrgentRepeatsAreDroppedAndASceneChangeClosesWindows()
	{
		StartWithoutWindows();
		windows.ShowWindow(new EmptyWindowInfo(BaseWindow.EType.Inbox, true));
		BaseWindow inbox = windows.activeWindow;
		// A second Inbox is dropped, DailyBonus waits behind the open one, and a repeated
		// DailyBonus is dropped. The urgent SettingsWindow opens at once, on top.
		windows.ShowWindow(new EmptyWindowInfo(BaseWindow.EType.Inbox, true));
		windows.ShowWindow(new EmptyWindowInfo(BaseWindow.EType.DailyBonus, true));
		windows.ShowWindow(new EmptyWindowInfo(BaseWindow.EType.DailyBonus, true));
		windows.ShowWindow(new EmptyWindowInfo(BaseWindow.EType.SettingsWindow, true, true));
		Assert.Equal(new[] { BaseWindow.EType.Inbox, BaseWindow.EType.SettingsWindow }, Opened());

		// Closing Settings and then Inbox lets the waiting DailyBonus open.
		windows.CloseActiveWindow();
		windows.CloseActiveWindow();
		Assert.Equal(new[] { BaseWindow.EType.DailyBonus }, Opened());
		windows.CloseActiveWindow();
		Assert.Empty(Opened());

		windows.ShowWindow(new EmptyWindowInfo(BaseWindow.EType.Inbox, true));
		// Showing Inbox again gives back the same window object.
		Assert.Same(inbox, windows.activeWindow);
		windows.CloseActiveWindow();
		WinHelper.ShowUpdateGameWindow("", false, "New shows");
		windows.ShowWindow(new EmptyWindowInfo(BaseWindow.EType.Inbox, true, true));
		// Loading the start scene closes the urgent Inbox, but the update window stays.
		Application.LoadLevel(GameModel.START_SCENE);
		EngineHost.RunFrames(2);
		Assert.Equal(new[] { BaseWindow.EType.UpdateGameWindow }, Opened());
	}

	[Fact]
	public void ShortcutLoadsTheSceneAndTheBackButtonReturnsWithItsState()
	{
		StartWithScenes();
		// The part after the slash becomes the scene's history state, here 5.
		Go("City/5");
		Assert.StartsWith("== scene: City ==", GameHost.Screen());
		Assert.Equal("5", UnityEngine.Object.FindObjectOfType<HistorySceneLogic>().state);
		UnityEngine.Object.FindObjectOfType<HistorySceneLogic>().state = "7";

		Go("House");
		// A scene reached by a plain shortcut starts with an empty state. Going back restores the
		// 7 that was set before leaving.
		Assert.Equal("", UnityEngine.Object.FindObjectOfType<HistorySceneLogic>().state);
		GameHost.Execute("tap BackButton OnClick");
		Assert.StartsWith("== scene: City ==", GameHost.Screen());
		Assert.Equal("7", UnityEngine.Object.FindObjectOfType<HistorySceneLogic>().state);

		PermanentWindows.instance.LockClicksUntilSceneUnloading();
		// While clicks are locked the tap throws. The lock lasts only until the scene unloads, so
		// after going to House again the back button works.
		Assert.Throws<InvalidOperationException>(() => GameHost.Execute("tap BackButton OnClick"));
		Go("House");
		GameHost.Execute("tap BackButton OnClick");
		Assert.Equal("City", EngineHost.CurrentScene);
	}

	[Fact]
	public void HistoryDropsTheScenesAfterTheOneGoneBackToAndAsksTheControllerBeforeLeaving()
	{
		StartWithScenes();
		Go("City");
		Go("House");
		// Going to City again brings the history back to its first City entry and drops House. So
		// from ChooseShop, two back steps reach the start scene, not House.
		Go("City");
		Go("ChooseShop");
		PopController controller = UnityEngine.Object.FindObjectOfType<PopController>();
		// The controller refuses, so the scene stays, and the controller has been asked once.
		GameHost.Execute("tap BackButton OnClick");
		Assert.Equal("ChooseShop", EngineHost.CurrentScene);
		Assert.Equal(1, controller.asked);

		controller.shouldPop = true;
		GameHost.Execute("tap BackButton OnClick");
		Assert.Equal("City", EngineHost.CurrentScene);
		GameHost.Execute("tap BackButton OnClick");
		Assert.Equal(GameModel.START_SCENE, EngineHost.CurrentScene);
	}

	[Fact]
	public void TheWindowOpenInASceneOpensAgainOnReturnOnceTheSceneHasLoaded()
	{
		StartWithScenes();
		Go("City");
		BaseWindowInfo inbox = new EmptyWindowInfo(BaseWindow.EType.Inbox, true);
		windows.ShowWindow(inbox);
		// The inbox is saved with the City entry, and leaving for Tops closes it.
		teleporter.SaveOpenedWindow(inbox);
		Go("Tops");
		Assert.Empty(Opened());
		int loaded = 0;
		Action onLoaded = () => loaded++;
		teleporter.OnSceneLoaded += onLoaded;
		try
		{
			TestLoader loader = UnityEngine.Object.FindObjectOfType<TestLoader>();
			Assert.True(loader.setUp);
			// OnSceneLoaded fires once, and only after the loader's main part is finished.
			loader.Finish();
			EngineHost.RunFrames(2);
			Assert.Equal(1, loaded);

			// Going back to City fires the event again and reopens the saved inbox.
			GameHost.Execute("tap BackButton OnClick");
			Assert.Equal(2, loaded);
		}
		finally
		{
			teleporter.OnSceneLoaded -= onLoaded;
		}
		Assert.Equal(new[] { BaseWindow.EType.Inbox }, Opened());
	}

	[Fact]
	public void ButtonsActOnTheirObjects()
	{
		StartWithoutWindows();
		EngineHost.RegisterScene("Buttons", "CloseDialogButton", "MinMaxButton", "DisableUIButton", "UIRootHelper");
		EngineHost.LoadLevelNow("Buttons");
		CloseDialogButton close = UnityEngine.Object.FindObjectOfType<CloseDialogButton>();
		GameObject shown = new GameObject("shown");
		shown.SetActive(false);
		// Closing the dialog hides it and also activates the objects in activateOnClose.
		close.activateOnClose = new[] { shown };
		GameHost.Execute("tap CloseDialogButton OnClick");
		Assert.False(close.dialog.activeSelf);
		Assert.True(shown.activeSelf);

		GameObject go = new GameObject("switch");
		go.SetActive(false);
		SwitchSpriteButton switcher = go.AddComponent<SwitchSpriteButton>();
		switcher.sprites = new[] { new GameObject("a"), new GameObject("b") };
		switcher.sprites[1].SetActive(false);
		go.SetActive(true);
		// Starting from a shown and b hidden, each tap switches which of the two sprites is
		// active.
		GameHost.Execute("tap SwitchSpriteButton OnClick");
		Assert.Equal(new[] { false, true }, switcher.sprites.Select(s => s.activeSelf));
		GameHost.Execute("tap SwitchSpriteButton OnClick");
		Assert.Equal(new[] { true, false }, switcher.sprites.Select(s => s.activeSelf));

		MinMaxButton minMax = UnityEngine.Object.FindObjectOfType<MinMaxButton>();
		minMax.ownerSlot.transform.SetParent(minMax.repositionGrid.transform, false);
		minMax.targetSlot.transform.SetParent(minMax.repositionGrid.transform, false);
		// The target slot is hidden and moved to x 999 under the grid. The tap hides the owner and
		// shows the target, which ends up back at zero.
		minMax.targetSlot.SetActive(false);
		minMax.targetSlot.transform.localPosition = new Vector3(999f, 0f, 0f);
		GameHost.Execute("tap MinMaxButton OnClick");
		Assert.False(minMax.ownerSlot.activeSelf);
		Assert.True(minMax.targetSlot.activeSelf);
		Assert.Equal(Vector3.zero, minMax.targetSlot.transform.localPosition);

		// The button is expected to be disabled as soon as the scene has loaded, without a tap.
		Assert.False(UnityEngine.Object.FindObjectOfType<DisableUIButton>().GetComponent<UIButton>().isEnabled);

		UIRootHelper helper = UnityEngine.Object.FindObjectOfType<UIRootHelper>();
		int width = Screen.width, height = Screen.height;
		try
		{
			Screen.width = 1080;
			Screen.height = 2160;
			helper.manualWidth = 720;
			helper.enabled = false;
			// Turning the helper off and on again makes it recompute the root. A width of 720 on a
			// 1080 by 2160 screen gives a height of 720 × 2160 / 1080 = 1440.
			helper.enabled = true;
			Assert.Equal(1440, helper.GetComponent<UIRoot>().manualHeight);
		}
		finally
		{
			// The screen size is restored in finally, so later tests see the host's own size.
			Screen.width = width;
			Screen.height = height;
		}
	}
}
