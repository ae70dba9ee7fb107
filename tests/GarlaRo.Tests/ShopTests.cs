/*
 * Drives the shop scenes through the test game host the way a player would, then checks the scene,
 * the active window, the slot lists and the player's server record. Each test starts afresh,
 * either through Go, which can edit the seed record before the start, or through
 * StartAsSeedPlayer. Go keeps the record in sPlayer so that Tried can read the tried-on list after
 * the server has changed it. Slots are looked up by item id, so only the taps by name depend on a
 * slot's position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GarlaRo.ShowRoom;
using Slots;
using UnityEngine;
using winSystem;
using Xunit;
using static TestGame;

/// <summary>The shops hall, the clothes shops, the beauty salon and the show room, as the seed's
/// player p1 (a woman of level 6, 40 gold, 1500 silver, wearing 103, 104, 201 and 202, with 101,
/// 201 and an unknown 999 tried on). Shops open at levels 0 (salon), 0, 8 (30 gold) and 12.</summary>
public class ShopTests : IDisposable
{
	/// <summary>
	/// Only Go sets this field, so a test that starts without Go must not call Tried.
	/// </summary>
	private static JsonObject sPlayer;

	/// <summary>
	/// The last visited shop is a static setting that outlives a test. Putting it back to 1 keeps
	/// the next test from inheriting the shop this one entered.
	/// </summary>
	public void Dispose()
	{
		Settings.sLastVisitedShop = 1;
		ForgetPlayer();
	}

	private static T Find<T>() where T : Component
	{
		// Looks the component up by its type's name, and the cast throws if the object found is of
		// another type.
		return (T)GameHost.Find(typeof(T).Name);
	}

	private static void Go(string a_shortcut, Action<JsonObject> a_change = null)
	{
		sPlayer = StartInCity(a_change);
		// Closing windows first means no window from the start is still the active one when the
		// shop's own windows are checked.
		CloseWindows();
		Singleton<SceneTeleporter>.instance.GoByShortcut(a_shortcut);
		// Three frames let the scene change finish before the test looks for its components.
		EngineHost.RunFrames(3);
	}

	private static BaseWindow Window()
	{
		return Singleton<WinManager>.instance.activeWindow;
	}

	private static ShopSlotContent[] Slots(SlotsContainer a_container)
	{
		// Cast throws if any active slot is not a ShopSlotContent.
		return a_container.activeSlots.Cast<ShopSlotContent>().ToArray();
	}

	private static int[] Ids(SlotsContainer a_container)
	{
		return Slots(a_container).Select(s => s.GetItem().id).ToArray();
	}

	private static ShopSlotContent Slot(SlotsContainer a_container, int a_id)
	{
		// First throws when no slot holds the id, so a missing item fails the test at this point.
		return Slots(a_container).First(s => s.GetItem().id == a_id);
	}

	private static int[] Tried()
	{
		// Reads the server's copy of the record, which the tests see change after tries, buys and
		// clears.
		return sPlayer["tryedItems"]["items"].AsArray().Select(i => (int)i).ToArray();
	}

	private static void Back()
	{
		GameHost.Execute("tap BackButton OnClick");
	}

	[Fact]
	public void OpenDoorEntersItsShopAndIsRemembered()
	{
		StartAsSeedPlayer();
		GameHost.Execute("tap CityButtonsBehavier ShowShop");
		GameHost.Execute("tap ChooseShopDoorHolder OnDoorClick");
		Assert.Equal("ClothShop", EngineHost.CurrentScene);
		Assert.Equal(1, Settings.sLastVisitedShop);
		// The first door leads to the clothes shop and keeps 1 as the remembered shop.
		Assert.Equal(new[] { 101, 107 }, Ids(Find<ShopItemsView>().slots));
	}

	[Fact]
	public void ClosedDoorOffersItsShopAndBuyingItOpensTheDoor()
	{
		Go("ChooseShop");
		ChooseShopSceneLogic hall = Find<ChooseShopSceneLogic>();
		// Door 2 is still locked, so the tap plays the wrong-click sound, stays in the hall and
		// offers the shop for 30 gold.
		GameHost.Execute("tap ChooseShopDoorHolder#2 OnDoorClick");
		Assert.Equal("ChooseShop", EngineHost.CurrentScene);
		Assert.Equal("wrong_click", EngineHost.PlayedSounds.Last());
		BuyClosedShopWindow window = Assert.IsType<BuyClosedShopWindow>(Window());
		Assert.Equal("30", window.priceLabel.text);
		Expect("shopBuy", window.OnBuyClick);
		// 40 gold less the 30 paid leaves 10.
		Assert.Equal(10, Singleton<User>.instance.gold);
		// The lock comes off after an animation, so two seconds pass before the locks are checked.
		EngineHost.RunFor(2);
		Assert.False(hall.DoorLocks[0].gameObject.activeSelf);
		Assert.True(hall.DoorLocks[1].gameObject.activeSelf);
		GameHost.Execute("tap ChooseShopDoorHolder#2 OnDoorClick");
		Assert.Equal("ClothShop", EngineHost.CurrentScene);
	}

	[Fact]
	public void BucketGoesToTheTriedItems()
	{
		Go("ChooseShop");
		// The count is 1, yet the list shows both 201 and 101. 201 is already worn, and the
		// unknown 999 is not listed at all.
		Assert.Equal("1", Find<BucketInfo>().countLabel.text);
		Find<BucketInfo>().OnClick();
		EngineHost.RunFrames(3);
		Assert.Equal(new[] { 201, 101 }, Ids(Find<ShopItemsView>().slots));
	}

	[Fact]
	public void BackWithPaidTriedItemsAsksAndLeavingClearsThem()
	{
		Go("ChooseShop");
		Back();
		ShopCloseWindow window = Assert.IsType<ShopCloseWindow>(Window());
		// Of the tried items, only 101 still has to be paid for, at 100 silver.
		Assert.Equal(new[] { 101 }, Ids(window.slots));
		Assert.Equal("100", window.silverLabel.text);
		// Leaving without buying empties the tried list both on the server and in the client.
		Expect("clearTriedItems", window.OnLeaveClick);
		Assert.Empty(Tried());
		Assert.Empty(Singleton<User>.instance.tryedItems.tryedItemsIds);
		Assert.Equal("City", EngineHost.CurrentScene);
	}

	[Fact]
	public void BackWithOnlyFreeTriedItemsBuysThemAndLeaves()
	{
		// 109 costs nothing, so Back buys and equips it without asking, and the silver stays at
		// 1500.
		Go("ChooseShop", p => p["tryedItems"]["items"] = new JsonArray(109));
		Expect("itemsBuy", Back);
		Assert.Equal("City", EngineHost.CurrentScene);
		Assert.True(Singleton<User>.instance.playerData.Equiped(109));
		Assert.Equal(1500, Singleton<User>.instance.coin);
	}

	[Fact]
	public void BackWithNothingToBuyLeaves()
	{
		// 106 is above the level: locked, it is not for sale.
		Go("ChooseShop", p => p["tryedItems"]["items"] = new JsonArray(106));
		Back();
		Assert.Equal("City", EngineHost.CurrentScene);
	}

	[Fact]
	public void CloseWindowWithoutTheMoneyStays()
	{
		// 50 silver is below the 100 that 101 costs.
		Go("ChooseShop", p => p["user"]["moneyGame"] = 50);
		Back();
		((ShopCloseWindow)Window()).OnBuyClick();
		EngineHost.RunFrames(3);
		// The close window gives way to the not-enough-money one, the hall stays open, and 101
		// stays tried on.
		Assert.Equal(BaseWindow.EType.NotEnoughMoney, Window().windowType);
		Assert.Equal("ChooseShop", EngineHost.CurrentScene);
		Assert.Contains(101, Tried());
	}

	[Fact]
	public void CloseWindowBuysTheTriedItemsAndLeaves()
	{
		Go("ChooseShop");
		Back();
		Expect("itemsBuy", ((ShopCloseWindow)Window()).OnBuyClick);
		EngineHost.RunFrames(3);
		// 1500 silver less 100 for 101.
		Assert.Equal(1400, Singleton<User>.instance.coin);
		Assert.True(Singleton<User>.instance.playerData.HasItem(101));
		Assert.Equal("City", EngineHost.CurrentScene);
	}

	[Fact]
	public void ClothesAreListedByGroupTriedOnAndBought()
	{
		Go("ClothShop/1/1");
		ShopItemsView view = Find<ShopItemsView>();
		Assert.Equal(new[] { 109, 102 }, Ids(view.slots));
		// Trying 102 on stores it on the server, marks its slot and dresses the shop's model in
		// it.
		Expect("itemsTry", Slot(view.slots, 102).OnClick);
		Assert.Contains(102, Tried());
		Assert.True(Slot(view.slots, 102).onMark.activeSelf);
		Assert.Contains(102, view.botDrawer.bindedPlayer.equipedItemsIds);
		Expect("itemsBuy", Slot(view.slots, 102).OnButtonClick);
		// 1500 less 1350 shows that 102 cost 150. Once bought and worn, its buy button hides.
		Assert.Equal(1350, Singleton<User>.instance.coin);
		Assert.True(Singleton<User>.instance.playerData.Equiped(102));
		Assert.False(Slot(view.slots, 102).buyButton.activeSelf);
	}

	[Fact]
	public void TheInfoPopupShowsAnItemsStatsAndIconsBelowItsSlotAndClosesItself()
	{
		Go("ClothShop/0/1");
		ItemDialog dialog = Find<ItemDialog>();
		GameHost.Execute("tap ShopSlotContent OnInfoClick");
		// The first slot of the first tab shows two stats, one colour icon and one style icon.
		Assert.Equal(new[] { "12", "4" }, dialog.statsTable.GetComponentsInChildren<UILabel>().Select(l => l.text));
		Assert.Equal(new[] { 1, 1 }, new[] { dialog.colorTable, dialog.styleTable }.Select(t => t.GetComponentsInChildren<tk2dSprite>().Length));
		// The dialog sits 40 units below the slot, with only the first arrow showing, and it
		// closes by itself after three seconds.
		Assert.Equal(Slot(Find<ShopItemsView>().slots, 101).transform.position.y - 40, dialog.transform.position.y);
		Assert.True(dialog.arrows[0].activeSelf && !dialog.arrows[1].activeSelf);
		GameHost.Execute("wait 3");
		Assert.False(dialog.IsOpen());

		// An info tap on the second slot leaves the dialog hidden, while a tap on the first slot
		// opens it again.
		GameHost.Execute("tap ShopSlotContent#2 OnInfoClick");
		Assert.False(dialog.gameObject.activeSelf);
		GameHost.Execute("tap ShopSlotContent OnInfoClick");
		Assert.True(dialog.gameObject.activeSelf);
		GameHost.Execute("wait 3");

		GameHost.Execute("tap ShopItemsView OnTabClick 2");
		GameHost.Execute("tap ShopSlotContent OnInfoClick");
		// The first item on tab 2 shows three stats, two bonuses, two colours and one style, and
		// the same three-second close applies.
		Assert.Equal(new[] { "15", "8", "5", "+10%", "+5%" }, new[] { dialog.statsTable, dialog.bonusTable }.SelectMany(t => t.GetComponentsInChildren<UILabel>()).Select(l => l.text));
		Assert.Equal(new[] { "color_red", "color_blue", "style_casual" }, new[] { dialog.colorTable, dialog.styleTable }.SelectMany(t => t.GetComponentsInChildren<tk2dSprite>()).Select(s => s.GetCurrentSpriteDef().name));
		Assert.True(dialog.IsOpen());
		GameHost.Execute("wait 3");
		Assert.False(dialog.IsOpen());
	}

	[Fact]
	public void ItemAboveTheLevelIsUnlockedForGold()
	{
		Go("ClothShop/0/1");
		// 107 is above the player's level, so its slot is locked and its button offers an unlock
		// instead of a sale.
		ShopSlotContent slot = Slot(Find<ShopItemsView>().slots, 107);
		Assert.True(slot.lockMark.activeSelf);
		slot.OnButtonClick();
		EngineHost.RunFrames(2);
		UnlockWindow window = Assert.IsType<UnlockWindow>(Window());
		Assert.Equal("3", window.priceLabel.text);
		Expect("itemUnlock", window.OnUnlockClick);
		// 40 gold less the 3 shown.
		Assert.Equal(37, Singleton<User>.instance.gold);
		Assert.False(slot.lockMark.activeSelf);
	}

	[Fact]
	public void SalonListsBodyPartsItsSkinsAndColours()
	{
		Go("BeautyShop/salon");
		OrganShopItemsView view = Find<OrganShopItemsView>();
		Assert.Equal(new[] { 201, 204 }, Ids(view.slots));
		Assert.Equal(new[] { 205, 206 }, Ids(view.skinColorView));
		// Colour 2 narrows the parts list from 201 and 204 down to 204.
		view.shopColorsView.OnColorClick(2);
		Assert.Equal(new[] { 204 }, Ids(view.slots));
		Expect("itemsTry", Slot(view.skinColorView, 206).OnClick);
		Assert.True(Slot(view.skinColorView, 206).onMark.activeSelf);
		// A second click on the worn part leaves it marked instead of taking it off.
		Slot(view.slots, 204).OnClick();
		Slot(view.slots, 204).OnClick();
		Assert.True(Slot(view.slots, 204).onMark.activeSelf);
	}

	[Fact]
	public void ShowRoomListsTheSetsAndOpeningOneTriesItOn()
	{
		Go("ShowRoom");
		// Entering the show room asks the server for the sets.
		Assert.Contains("setsTry", GameHost.server.log);
		ShowRoomSlot[] sets = Find<ShowRoomSlotsViewController>().activeSlots.Cast<ShowRoomSlot>().ToArray();
		// Each set shows its owned items out of its size, and only the third set is locked.
		Assert.Equal(new[] { "0/2", "1/2", "0/1" }, sets.Select(s => s.mainView.countLabel.text));
		Assert.Equal(new[] { false, false, true }, sets.Select(s => s.mainView.lockMark.activeSelf));
		// Opening the first set tries its items on, so 102 is on the set's model and in the tried
		// list.
		Expect("itemsTry", () => GameHost.Execute("tap ShowRoomSlot OnSlotClick"));
		Assert.True(sets[0].IsActive());
		Assert.Contains(102, sets[0].openedView.data.botDrawer.bindedPlayer.equipedItemsIds);
		Assert.Contains(102, Tried());
		// The first Back only closes the opened set, and the second Back leaves for the city.
		Back();
		Assert.False(sets[0].IsActive());
		Assert.Equal("ShowRoom", EngineHost.CurrentScene);
		Back();
		Assert.Equal("City", EngineHost.CurrentScene);
	}

	[Fact]
	public void ShowRoomItemOfAClosedShopOffersTheShop()
	{
		Go("ShowRoom");
		ShowRoomSlot set = Find<ShowRoomSlotsViewController>().activeSlots.Cast<ShowRoomSlot>().ElementAt(1);
		GameHost.Execute("tap ShowRoomSlot#2 OnSlotClick");
		// One second lets the set open before its item slots are read.
		EngineHost.RunFor(1);
		// 105 belongs to a shop the player has not bought, so its button offers that shop for 30
		// gold.
		Slot(set.openedView.itemSlots, 105).OnButtonClick();
		EngineHost.RunFrames(2);
		Assert.Equal("30", Assert.IsType<BuyClosedShopWindow>(Window()).priceLabel.text);
	}

	[Fact]
	public void SetOfAClosedShopOpensWithTheShop()
	{
		Go("ShowRoom");
		ShowRoomSlot set = Find<ShowRoomSlotsViewController>().activeSlots.Cast<ShowRoomSlot>().Last();
		Assert.True(set.mainView.lockMark.activeSelf);
		// Opens the buy-shop window directly. Buying the shop removes the lock from the last set.
		Singleton<WinManager>.instance.ShowWindow(new BuyClosedShopWindowInfo("", 30, 2));
		EngineHost.RunFrames(2);
		Expect("shopBuy", ((BuyClosedShopWindow)Window()).OnBuyClick);
		Assert.False(set.mainView.lockMark.activeSelf);
	}

	[Fact]
	public void ShowRoomHintShowsAfterFiveSecondsWithoutAction()
	{
		Go("ShowRoom");
		ShowRoomNoActionHint hint = Find<ShowRoomNoActionHint>();
		// At four seconds the hint still has only one child, and by 5.5 seconds a second child
		// exists and is active.
		EngineHost.RunFor(4);
		Assert.Equal(1, hint.transform.childCount);
		EngineHost.RunFor(1.5f);
		Assert.True(hint.transform.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void FullViewGivesOneItemPerTypeRolledAgainstItsProbability()
	{
		StartAsSeedPlayer();
		Dictionary<Item.E_ItemType, float> probabilities = new Dictionary<Item.E_ItemType, float> { { Item.E_ItemType.EIT_TOP, 1f }, { Item.E_ItemType.EIT_HAIR, 1f }, { Item.E_ItemType.EIT_SHOES, 0f } };
		FullViewGenerator generator = new FullViewGenerator();
		// A type with probability 1 always gives one item and a type with 0 gives none. Top alone
		// gives 108, and adding hair at 1 and shoes at 0 gives 108 and 207.
		Assert.Equal(new[] { 108 }, generator.GenerateRandomCustomizableViews(new Dictionary<Item.E_ItemType, float> { { Item.E_ItemType.EIT_TOP, 1f } }, true));
		Assert.Equal(new[] { 108, 207 }, generator.GenerateRandomCustomizableViews(probabilities, true));
	}
}
