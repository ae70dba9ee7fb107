/*
 * Plays the show flow and the drop items through the test game host: choosing a show type, paging
 * through opponents or friends, running a show to its win or lose window, and picking up a drop in
 * a friend's house. Scene tests start as the seed player and pass Expect the server request each
 * action is checked against. Other tests build presenters or drop data directly and check them
 * without a scene. Dispose undoes any switch to the social network, so every test begins on the
 * guest network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using DropItems;
using DropItems.House;
using DropItems.Show;
using DropItems.Test;
using ShowLogic;
using Show.Network;
using Show.View.TargetSelect;
using SimpleJSON;
using UnityEngine;
using winSystem;
using Xunit;
using static TestGame;

public class ShowTests : IDisposable
{
	/// <summary>Forgets the seed player's token, and takes a player who connected Facebook back to
	/// the guest network.</summary>
	public void Dispose()
	{
		if (Singleton<Social.SNManager>.instance.socialNetworkMode)
		{
			Singleton<Social.SNManager>.instance.InitNetwork(false, null);
			Facebook.Unity.FB.LogOut();
		}
		ForgetPlayer();
	}

	/// <summary>Goes where the city's show button goes, and picks the show type.</summary>
	private static JsonObject StartShow(int a_type)
	{
		JsonObject player = StartAsSeedPlayer();
		GoToShow(a_type);
		return player;
	}

	private static void GoToShow(int a_type)
	{
		// The show type screen is reached by its scene shortcut, and picking a type asks the
		// server for targets.
		Singleton<SceneTeleporter>.instance.GoByShortcut("ShowTypeSelect");
		EngineHost.RunFrames(2);
		Expect("getShowTargets", () => GameHost.Execute("tap TVShowButtonBehavier SelectShowType " + a_type));
	}

	private static TargetChooseInfo[] Slots()
	{
		TargetSelectContainerView view = (TargetSelectContainerView)GameHost.Find("TargetSelectContainerView");
		// Only slots active in the hierarchy count, so the hidden slots of a shorter page are left
		// out.
		return view.targetInfoContainer.GetComponentsInChildren<TargetChooseInfo>().Where(s => s.gameObject.activeInHierarchy).ToArray();
	}

	private static string[] Names()
	{
		return Slots().Select(s => s.nameLabel.text).ToArray();
	}

	private static BaseWindow ActiveWindow()
	{
		return Singleton<WinManager>.instance.activeWindow;
	}

	[Fact]
	public void OpponentsArePagedThreeAtATimeAndOneOfTheFriendsIsChosen()
	{
		StartShow(1);
		Assert.Equal(new[] { "Max", "Tom", "Ian" }, Names());
		// Moving right asks the server for more targets, and the next page begins with a new name
		// before repeating two earlier ones. Moving left returns to the first page without a
		// request.
		Expect("getShowTargets", () => GameHost.Execute("tap TargetSelectContainerView MoveRight"));
		Assert.Equal(new[] { "Sam", "Max", "Tom" }, Names());
		GameHost.Execute("tap TargetSelectContainerView MoveLeft");
		Assert.Equal(new[] { "Max", "Tom", "Ian" }, Names());

		// Friends mode asks for the friends' show info and lists a single friend with one star.
		// Picking that friend starts the show against b2.
		Expect("getFriendsShowInfo", () => GameHost.Execute("tap TargetSelectButtonsView SwitchToFriends"));
		TargetChooseInfo leo = Slots().Single();
		Assert.Equal("Leo", leo.nameLabel.text);
		Assert.True(leo.starsDrawer.oneStar.activeSelf && !leo.starsDrawer.twoStars.activeSelf);
		Expect("startShow", () => GameHost.Execute("tap TargetChooseInfo OnClick"));
		Assert.Equal("b2", Singleton<TVShow>.instance.target.id);
	}

	[Fact]
	public void FriendsModeWithoutFriendsOfTheOtherSexOpensTheConnectWindowAndOnFacebookTheInviteWindow()
	{
		StartShow(1);
		// Removes every friend whose sex flag is set, which leaves friends mode with nobody to
		// list.
		Singleton<User>.instance.friends.RemoveAll(f => f.sex);
		GameHost.Execute("tap TargetSelectButtonsView SwitchToFriends");
		Assert.Empty(Slots());
		// With nobody to list, the connect window opens instead.
		Assert.Equal(BaseWindow.EType.SocialConnect, ActiveWindow().windowType);

		// The game starts again on Facebook.
		Expect("getABTests", () => GameHost.Execute("tap SocialConnectWindow OnLoginClick"));
		// After the restart, the show type has to be chosen again.
		GoToShow(1);
		Singleton<User>.instance.friends.RemoveAll(f => f.sex);
		GameHost.Execute("tap TargetSelectButtonsView SwitchToFriends");
		Assert.Contains("Slot(Clone)/nameLabel: Nina", GameHost.Screen());
		// Marks the end of the server log so that the next check only sees requests sent after
		// this point.
		int from = GameHost.server.log.Count;
		// With nobody chosen, inviting sends no request.
		GameHost.Execute("tap InviteFriendWindow OnInviteClick");
		Assert.DoesNotContain("inviteFriendsSocial", GameHost.server.log.Skip(from));
		// The first and third toggles choose the two friends whose invite tokens the server then
		// stores, and the window closes.
		GameHost.Execute("tap UIToggle#1 OnClick");
		GameHost.Execute("tap UIToggle#3 OnClick");
		Expect("inviteFriendsSocial", () => GameHost.Execute("tap InviteFriendWindow OnInviteClick"));
		Assert.Equal(new[] { "invite-token-kate", "invite-token-paul" }, GameHost.server.players[Singleton<User>.instance.playerData.id]["invited"].AsArray().Select(t => (string)t));
		Assert.Null(ActiveWindow());
	}

	[Fact]
	public void WonShowRewardDoublesAfterAnAdIsClaimedSharedAndItsDropsFlyToStorage()
	{
		JsonObject player = StartShow(3);
		// Logs in on the social network so the win can be shared. The callback ignores the token.
		new Social.SNLoginManager().LoginToRealNetwork(a_token => { });
		EngineHost.RunFrames(3);
		Expect("startShow", () => GameHost.Execute("tap TargetChooseInfo#2 OnClick"));
		GameHost.Execute("tap TargetSelectContainerView FinishAnimEnd");
		// Finishing the selection animation opens the speed-up window, which is closed here so the
		// show plays for its full time and ends in a win.
		GameHost.Execute("tap SpeedUpShowWindow Close");
		EngineHost.RunFor(MainShowPresenter.SHOW_TIME);
		WinShowWindow win = (WinShowWindow)ActiveWindow();
		GameHost.Execute("tap WinShowWindow OpenWindowEnd");
		ShowRewardSlot[] slots = win.rewardGrid.GetComponentsInChildren<ShowRewardSlot>();
		Assert.Equal(new[] { "+20", "+40" }, slots.Select(s => s.expLabel.text));

		// Only drop views placed in a grid are counted.
		DIShowItemView[] drops = win.GetComponentsInChildren<DIShowItemView>().Where(d => d.transform.parent.GetComponent<UIGrid>() != null).ToArray();
		Assert.Equal(2, drops.Length);
		// The server has already put both drops into the inventory before they animate.
		Assert.Equal(new[] { 105, 202 }, player["user"]["inventory"].AsArray().Select(i => (int)i));
		// The drops animate one after another: the first within five seconds, the second about 0.4
		// seconds later.
		Assert.True(EngineHost.RunUntil(() => drops[0].showAnimation.isPlaying, 5));
		Assert.False(drops[1].showAnimation.isPlaying);
		EngineHost.RunFor(0.4f);
		Assert.True(drops[1].showAnimation.isPlaying);

		// Tapping the second reward leaves a single slot offering 100 silver, and claiming it
		// sends the bonus request.
		GameHost.Execute("tap ShowRewardSlot#2 OnClick");
		Assert.Equal("+100", win.rewardGrid.GetComponentsInChildren<ShowRewardSlot>().Single().silverLabel.text);
		Expect("receiveShowBonus", () => GameHost.Execute("tap ShowRewardSlot OnClick"));
		// 1500 plus 100 silver, and the seed's 320 experience plus 40.
		Assert.Equal(1600, (int)player["user"]["moneyGame"]);
		Assert.Equal(320 + 40, (int)player["user"]["exp"]);

		// The action is empty because the win photo is published without another tap. The posted
		// picture's address ends with a file key the server stored under images/.
		Expect("publishWinPhoto", () => { });
		string picture = (string)Facebook.Unity.FB.Sent.Last()["picture"];
		Assert.Contains(GameHost.server.files.Keys, k => k.StartsWith("images/") && picture.EndsWith(k));
		DIAnimationManager flights = DIAnimationManager.instance;
		DIAnimationObject[] flying = flights.animationHolder.GetComponentsInChildren<DIAnimationObject>();
		// Both drops fly to storage, and the storage catcher stays shown until each flight reports
		// that it is complete.
		Assert.Equal(2, flying.Length);
		Assert.True(flights.storageItemCatcher.gameObject.activeSelf);
		GameHost.Execute("tap DIAnimationObject OnAnimationComplete");
		GameHost.Execute("tap DIAnimationObject OnAnimationComplete");
		Assert.Empty(flights.animationHolder.GetComponentsInChildren<DIAnimationObject>());
		Assert.False(flights.storageItemCatcher.gameObject.activeSelf);
		GameHost.Execute("tap WinShowWindow CloseAnimEnd");
		Assert.Equal("City", EngineHost.CurrentScene);
	}

	[Fact]
	public void APhotoUploadLeftBeforeItsAnswerDoesNotAnswerTheNextOne()
	{
		StartAsSeedPlayer();
		List<string> pictures = new List<string>();
		// The first upload's callback is cleared before its answer arrives, so only the second
		// upload may add to the list.
		Social.SNPhotoSaver.Save(new byte[] { 1, 9 }, pictures.Add);
		Social.SNPhotoSaver.ClearCallback();
		Social.SNPhotoSaver.Save(new byte[] { 2, 9 }, pictures.Add);
		Assert.True(EngineHost.RunUntil(() => pictures.Count > 0, 5));
		// One more second gives a late answer for the first upload time to arrive, which would add
		// a second entry and fail Single.
		EngineHost.RunFor(1);
		string second = GameHost.server.files.Single(f => f.Value.SequenceEqual(new byte[] { 2, 9 })).Key;
		Assert.EndsWith(second, Assert.Single(pictures));
	}

	[Fact]
	public void SpeedUpPausesTheShowAndTheLoseWindowLeadsToANewShow()
	{
		JsonObject player = StartShow(1);
		// Counts the crash reports so that only those sent during this test are checked.
		int reports = GameHost.server.crashReports.Count;
		Expect("startShow", () => GameHost.Execute("tap TargetChooseInfo#2 OnClick"));
		GameHost.Execute("tap TargetSelectContainerView FinishAnimEnd");
		SpeedUpShowWindow speedUp = (SpeedUpShowWindow)ActiveWindow();
		// The show waits while the speed-up window is open.
		Assert.True(Singleton<TVShow>.instance.isPaused);
		GameHost.Execute("tap SpeedUpShowWindow SpeedUpShow");
		// The window's end animation is triggered by hand. The show then resumes and, here, ends
		// in a loss.
		speedUp.animator.SetTrigger("End");
		EngineHost.RunFrames(3);

		Assert.False(Singleton<TVShow>.instance.isPaused);
		LoseShowWindow lose = (LoseShowWindow)ActiveWindow();
		Assert.Equal("+6", lose.ExpRewardLabel.text);
		Assert.Empty(GameHost.server.crashReports.Skip(reports));
		// 320 experience plus the 6 shown.
		Assert.Equal(320 + 6, (int)player["user"]["exp"]);

		// Both shown again in the same scene: the speed-up is offered again, and one drawer stays.
		WinManager windows = Singleton<WinManager>.instance;
		windows.CloseWindow(lose);
		// A presenter with null arguments is enough to show the window again. The same window
		// object comes back, with its button enabled.
		WinHelper.ShowSpeedUpShowWindow(new MainShowPresenter(null, null));
		Assert.Same(speedUp, ActiveWindow());
		Assert.True(speedUp.speedUpButton.isEnabled);
		windows.CloseWindow(speedUp);
		WinHelper.ShowLoseShowWindow();
		// The lose window, shown again, keeps one character drawer and does not add another.
		Assert.Single(lose.characterDrawerContainer.GetComponentsInChildren<CharacterDrawer>());
		GameHost.Execute("tap LoseShowWindow StartNewShow");
		Assert.Equal("ShowTypeSelect", EngineHost.CurrentScene);
	}

	[Fact]
	public void AFriendsHouseDropIsPickedUpAndShownAsFound()
	{
		JsonObject player = StartAsSeedPlayer();
		Singleton<SceneTeleporter>.instance.GoByShortcut("friendHome/b2");
		Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "friendHome", 3));
		EngineHost.RunFrames(2);
		// Single fails unless exactly one drop place holds a drop.
		DIHouseItemView drop = ((DIHouseSceneController)GameHost.Find("DIHouseSceneController")).itemAddPlaces.Select(p => p.GetComponentInChildren<DIHouseItemView>()).Single(v => v != null);

		Expect("receiveHomeDropItem", () => drop.SendMessage("OnClick"));
		// Unity makes a destroyed component compare equal to null, so this checks that the drop
		// view was destroyed on pickup.
		Assert.True(drop == null);
		// The pickup removes the drop's inbox entry and puts 102 first in the inventory.
		Assert.DoesNotContain(player["inbox"].AsArray(), e => (string)e["class"] == "HomeDropItem");
		Assert.Equal(102, (int)player["user"]["inventory"][0]);
		Assert.Equal(BaseWindow.EType.CraftRawFoundWindow, ActiveWindow().windowType);
	}

	[Fact]
	public void CategoryItemsAreRebuiltOnlyWhenTheirDropsChange()
	{
		DITestServerData data = new DITestServerData();
		data.SetTestItems(new Dictionary<string, int[]> { { "show", new[] { 1, 2 } } });
		DICategoryItems<DIItem> items = new DICategoryItems<DIItem>(data, "show");
		int changes = 0;
		// changes counts the OnChange events.
		items.OnChange += () => changes++;
		DIItem first = items.items.First();

		// The same ids again raise no event and keep the same item objects.
		data.SetTestItems(new Dictionary<string, int[]> { { "show", new[] { 1, 2 } } });
		Assert.Equal(0, changes);
		Assert.Same(first, items.items.First());
		data.SetTestItems(new Dictionary<string, int[]> { { "show", new[] { 1, 2, 3 } } });
		Assert.Equal(1, changes);
		// Picking an item up raises an event and removes it from the data, so 2 of the 3 remain.
		items.PickupItem(items.items.First());
		Assert.Equal(2, changes);
		Assert.Equal(2, data.GetCategory("show").Count());
		// Data with no show category at all also raises an event and empties the items.
		data.SetTestItems(new Dictionary<string, int[]> { { "house", new[] { 5 } } });
		Assert.Equal(3, changes);
		Assert.False(items.hasItems);
		// After Dispose, further data changes raise nothing.
		items.Dispose();
		data.SetTestItems(new Dictionary<string, int[]> { { "show", new[] { 7 } } });
		Assert.Equal(3, changes);

		// As many drops as the test data has ids: each one of them.
		System.Threading.Thread generate = new System.Threading.Thread(() => data.GenerateRandomItems(14)) { IsBackground = true };
		generate.Start();
		Assert.True(generate.Join(5000));
		Assert.Equal(14, data.GetCategory("house").Count());
	}

	[Fact]
	public void TargetPagesMoveThreeAtATimeAndThePublicEndAsksForMore()
	{
		GameHost.Start();
		TVShowTargets targets = Singleton<TVShow>.instance.targets;
		targets.Clear();
		// Seven public targets, t1 to t7, on a bare host with a presenter whose callback does
		// nothing.
		targets.AddPublic(JSON.Parse("[" + string.Join(",", Enumerable.Range(1, 7).Select(i => "{\"id\":\"t" + i + "\"}")) + "]"));
		TargetSelectPresenter pages = new TargetSelectPresenter(new TVShowServerOperations(), () => { });
		// The cursor starts at 0, so the left arrow is hidden.
		Assert.False(pages.showLeftArrow);
		pages.MoveRight();
		pages.MoveRight();
		// Two moves of three take the cursor to 6, a page that holds only t7.
		Assert.Equal(6, pages.GetCursor());
		Assert.Equal("t7", pages.GetTarget(0).playerInfo.id);
		Assert.Null(pages.GetTarget(1));
		// The right arrow still shows at the public end, because moving on asks for more targets.
		Assert.True(pages.showRightArrow);

		// A third move keeps the cursor at 6 and raises the block collider.
		pages.MoveRight();
		Assert.Equal(6, pages.GetCursor());
		Assert.True(pages.showBlockCollider);
		pages.MoveLeft();
		Assert.Equal(3, pages.GetCursor());
		// A cursor past the end comes back to 6, the start of the last page.
		pages.SetCursorPos(10);
		Assert.Equal(6, pages.GetCursor());
	}
}
