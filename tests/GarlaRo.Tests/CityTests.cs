/*
 * Drives the city and house scenes through GameHost.Execute tap commands while EngineHost steps
 * frames and scenes. Go taps, waits up to 3 seconds for the named scene, lets two more frames run,
 * and then looks a component up by its type's name through Find. Sprite builds a throwaway tk2d
 * collection whose definitions span a chosen width, so that walls and fronts have known sizes.
 * Dispose clears the saved camera position and the player, so each test starts from the same
 * state.
 */
using System;
using System.Linq;
using GarlaRo.Tops.Game;
using GarlaRo.Tops.Interface;
using House.Shop;
using winSystem;
using UnityEngine;
using Xunit;
using static TestGame;

public class CityTests : IDisposable
{
	public void Dispose()
	{
		Settings.CityCameraPosition = null;
		ForgetPlayer();
	}

	private static T Find<T>() where T : Component
	{
		// Casts the found object to T; an object of another type under that name throws
		// InvalidCastException.
		return (T)GameHost.Find(typeof(T).Name);
	}

	private static T Go<T>(string a_scene, Action a_tap) where T : Component
	{
		a_tap();
		Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == a_scene, 3));
		EngineHost.RunFrames(2);
		return Find<T>();
	}

	private static tk2dSprite Sprite(GameObject a_go, float a_width, params string[] a_names)
	{
		tk2dSpriteCollectionData data = new GameObject("collection").AddComponent<tk2dSpriteCollectionData>();
		// Each definition runs along x from -a_width / 2 to a_width / 2. The wall test uses this
		// to give the wall a width of 1 and the front a width of 2.
		data.spriteDefinitions = Array.ConvertAll(a_names, n => new tk2dSpriteDefinition { name = n, positions = new[] { new Vector3(-a_width / 2, 0), new Vector3(a_width / 2, 0) } });
		tk2dSprite sprite = a_go.AddComponent<tk2dSprite>();
		// The sprite shows the first name given.
		sprite.SetSprite(data, a_names[0]);
		return sprite;
	}

	[Fact]
	public void TheCityOpensAfterLoginAndItsButtonsGoWhereTheyNameOrOpenTheirWindows()
	{
		StartInCity();
		Assert.NotNull(Find<CityTopPanel>());
		// Each pair names a CityButtonsBehavier handler and the scene that handler must open.
		// After each button the test returns to the city by shortcut, so every button is tapped
		// from the city.
		string[] shortcuts = { "ShowShop ChooseShop", "ShowBank ShowRoom", "StartTVShow ShowTypeSelect", "ShowCityCenter TrainingRoom", "ShowOffice OfficeScene", "ShowVipShop BuffShop", "ShowHouse House", "ShowBeautyShop BeautyShop", "ShowTop Tops", "ShowThisWeekTop TopsThisWeek", "ShowLastWeekTop TopsLastWeek" };
		foreach (string[] pair in Array.ConvertAll(shortcuts, p => p.Split(' ')))
		{
			Go<Component>(pair[1], () => GameHost.Execute("tap CityButtonsBehavier " + pair[0]));
			Go<Component>("City", () => Singleton<SceneTeleporter>.instance.GoByShortcut("City"));
		}
		// These taps open a window instead of a scene. The pair's second word is the window type's
		// name, and the window is closed before the next tap. Both help and support open
		// HelpWindow.
		string[] windows = { "OpenStorage StorageWindow", "ShowAchivementsWindow Achievements", "OpenHelpWindow HelpWindow", "OpenSupportWindow HelpWindow", "ShowDummyTop ModalDialog", "OpenInbox Inbox" };
		foreach (string[] pair in Array.ConvertAll(windows, p => p.Split(' ')))
		{
			GameHost.Execute("tap CityButtonsBehavier " + pair[0]);
			Assert.Equal(pair[1], Singleton<WinManager>.instance.activeWindow.windowType.ToString());
			Singleton<WinManager>.instance.CloseActiveWindow();
		}
	}

	/// <summary>Taps the friends button in the city.</summary>
	private static FriendSlot[] OpenFriendsPanel()
	{
		CityControllPanel panel = Find<CityControllPanel>();
		// One tap must leave the panel shown; the slots are then read from its FriendsPanel grid.
		GameHost.Execute("tap CityControllPanel OnFriendsButtonClick");
		Assert.False(panel.isPanelHidden);
		return panel.friendsPanelContainer.GetComponentInChildren<FriendsPanel>().grid.GetComponentsInChildren<FriendSlot>();
	}

	[Fact]
	public void TheFriendsPanelSlidesInAndOutAndItsSlotsGoToTheirHouses()
	{
		StartInCity();
		FriendSlot[] slots = OpenFriendsPanel();
		// The seed's friends, in slot order.
		Assert.Equal(new[] { "Anna", "Mia", "Leo" }, Array.ConvertAll(slots, f => f.nameLabel.text));
		// A second tap hides the panel and its slots leave the hierarchy; the third tap shows it
		// again before a slot is tapped.
		GameHost.Execute("tap CityControllPanel OnFriendsButtonClick");
		Assert.True(Find<CityControllPanel>().isPanelHidden);
		Assert.False(slots[0].gameObject.activeInHierarchy);
		GameHost.Execute("tap CityControllPanel OnFriendsButtonClick");

		// FriendSlot#3 is the third slot under the numbered-tap rule checked in the next test, and
		// it leads to Leo's house.
		Assert.Equal("Leo", Go<HouseSceneLogic>("friendHome", () => GameHost.Execute("tap FriendSlot#3 OnClick")).friendOwner.name);
		Go<Component>("City", () => Singleton<SceneTeleporter>.instance.GoByShortcut("City"));
		OpenFriendsPanel();
		// A tap on plain FriendSlot lands in the House scene, where friendOwner stays null.
		Assert.Null(Go<HouseSceneLogic>("House", () => GameHost.Execute("tap FriendSlot OnClick")).friendOwner);
	}

	[Fact]
	public void ANumberedTapCountsTheGamesCopiesInTheScreensOrderBeforeTheTemplates()
	{
		StartInCity();
		CloseWindows();
		OpenFriendsPanel();
		// Name labels read from the screen dump, in screen order, must match FriendSlot#1 to #3.
		// #4 lies past the game's copies and resolves to a placeholder object.
		string[] names = GameHost.Screen().Split('\n').Where(l => l.Contains("/nameLabel: ")).Select(l => l.Split(": ")[1]).ToArray();
		Assert.Equal(names, new[] { 1, 2, 3 }.Select(n => ((FriendSlot)GameHost.Find("FriendSlot#" + n)).nameLabel.text));
		Assert.True(EngineHost.IsPlaceholder(GameHost.Find("FriendSlot#4").gameObject));
	}

	[Fact]
	public void TheTopsChallengeTimerHidesWithoutAChallengeAndCountsDownTheCurrentOne()
	{
		StartInCity();
		// With the challenge data reset, reloading the city hides the timer.
		Singleton<TGDataManager>.instance.allData.ResetAll();
		EngineHost.LoadLevelNow("City");
		EngineHost.RunFrames(2);
		Assert.False(Find<CityControllPanel>().topsTimer.timerView.activeSelf);

		// After the topsList answer arrives, reloading the city shows the timer.
		Expect("topsList", () => SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.topsList));
		EngineHost.LoadLevelNow("City");
		EngineHost.RunFrames(2);
		TIChallengeTimer timer = Find<CityControllPanel>().topsTimer;
		Assert.True(timer.timerView.activeSelf);
		string before = timer.timerLabel.text;
		EngineHost.RunFor(2.5f);
		Assert.NotEqual(before, timer.timerLabel.text);
		// 2.5 seconds after the first read the label must differ and fall between 6d 23:59:55 and
		// 6d 23:59:59.
		Assert.Matches("^6d 23:59:5[5-9]$", timer.timerLabel.text);
	}

	[Fact]
	public void DraggingMovesTheCameraThatGlidesWithItsParallaxAndWallsAndTheCityReopensThere()
	{
		StartInCity();
		CityCamera camera = Find<CityCamera>();
		GameObject wallObject = new GameObject("wall");
		// The wall is built inactive and enabled only once its sprite and buildingFront are set,
		// so whatever it does on enable sees both.
		wallObject.SetActive(false);
		Sprite(wallObject, 1f, "wall");
		CityBuildingWall wall = wallObject.AddComponent<CityBuildingWall>();
		wall.buildingFront = Sprite(new GameObject("front"), 2f, "front");
		wallObject.SetActive(true);
		Transform layer = new GameObject("layer").transform;
		camera.foregroundObjects = new[] { layer };
		camera.panningForegroundCoef = 0.5f;
		camera.wallObjects = new[] { wall };
		camera.wallParallaxCoef = 4f;

		// A drag of minus one screen width along x.
		GameHost.Execute("tap DragCityCamera OnDrag " + -Screen.width + ",0");
		float x = camera.transform.localPosition.x;
		// The camera ends at least 2.56 along x and never beyond maxPosX.
		Assert.InRange(x, 2.56f, camera.maxPosX);
		// The foreground layer moves by panningForegroundCoef (0.5) times the camera's x, and the
		// wall's x scale is (x - 1) / wallParallaxCoef; for x = 5 that scale is 1.
		Assert.Equal(x * 0.5f, layer.localPosition.x, 3);
		Assert.Equal((x - 1f) / 4f, wall.transform.localScale.x, 3);
		// The position is saved in Settings, and the next load of the city puts the camera back at
		// exactly this x.
		Assert.Equal(x, Settings.CityCameraPosition.Value.x);
		EngineHost.LoadLevelNow("City");
		EngineHost.RunFrames(1);
		Assert.Equal(x, Find<CityCamera>().transform.localPosition.x);
	}

	[Fact]
	public void TheCafeShowsTwoDifferentSpritesAndTheAchievementsButtonCountsWaitingRewards()
	{
		StartInCity();
		CafeSpritesMediator cafe = Find<CafeSpritesMediator>();
		// Only the placeholder sprite names are compared.
		Assert.NotEqual(cafe.spriteFirst.placeholderSpriteName, cafe.spriteSecond.placeholderSpriteName);

		AchivementsControlPanelButton button = Find<AchivementsControlPanelButton>();
		// The seed starts with a count of 1. After the first RewardReceived the section is still
		// shown; after the second the label reads 0 and the section hides.
		Assert.Equal("1", button.ammountLabel.text);
		AchievementsProgress progress = Singleton<User>.instance.playerData.achievements;
		Expect("receiveAchievementBonus", () => progress.RewardReceived(1));
		Assert.True(button.ammountSection.activeSelf);
		Expect("receiveAchievementBonus", () => progress.RewardReceived(1));
		Assert.Equal("0", button.ammountLabel.text);
		Assert.False(button.ammountSection.activeSelf);
	}

	[Fact]
	public void TheHouseWardrobeEditModeAndStorageButtonAndAFriendsHouse()
	{
		StartInCity();
		HouseTopPanel panel = Go<HouseTopPanel>("House", () => GameHost.Execute("tap CityButtonsBehavier ShowHouse"));
		StorageButton storage = Find<StorageButton>();
		// The button is deactivated while its camera and position are set, so reactivation hands
		// the new position to the storage item catcher, which the next assert reads.
		storage.gameObject.SetActive(false);
		storage.storageCamera = new GameObject("camera").AddComponent<Camera>();
		storage.transform.position = new Vector3(3f, 2f, 0f);
		storage.gameObject.SetActive(true);
		Assert.Equal(new Vector3(3f, 2f, 0f), DropItems.DIAnimationManager.instance.storageItemCatcher.GetPosition());
		// The edit button toggles the panel's objectsToHide off and back on.
		GameHost.Execute("tap HSEditButton OnClick");
		Assert.False(panel.objectsToHide[0].activeSelf);
		GameHost.Execute("tap HSEditButton OnClick");
		Assert.True(panel.objectsToHide[0].activeSelf);
		ShopItemsView wardrobe = Go<ShopItemsView>("ClothShop", () => GameHost.Execute("tap HouseButtonBehavier OpenWardrobeWindow"));
		// The wardrobe's first tab has no slots, and tab 2 holds only item 103.
		Assert.Empty(wardrobe.slots.activeSlots);
		GameHost.Execute("tap ShopItemsView OnTabClick 2");
		Assert.Equal(new[] { 103 }, wardrobe.slots.activeSlots.Select(s => ((Slots.ShopSlotContent)s).GetItem().id));
		Go<HouseTopPanel>("House", () => GameHost.Execute("tap BackButton OnClick"));

		// The friendHome/b2 shortcut opens Leo's house. There is no edit button there, and the
		// wardrobe tap leaves the scene unchanged.
		HouseSceneLogic friends = Go<HouseSceneLogic>("friendHome", () => Singleton<SceneTeleporter>.instance.GoByShortcut("friendHome/b2"));
		Assert.Equal("Leo", friends.friendOwner.name);
		Assert.Null(Find<HSEditButton>());
		GameHost.Execute("tap HouseButtonBehavier OpenWardrobeWindow");
		Assert.Equal("friendHome", EngineHost.CurrentScene);
	}
}
