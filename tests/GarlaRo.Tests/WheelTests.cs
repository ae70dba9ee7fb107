/*
 * Opens the wheel of fortune in the city against the host, with the server forced to pick one
 * sector by giving that sector the only non-zero weight. Tests spin through the window's button
 * and run frames until the prize dialog shows. They then check the wheel's angle, the dialog, the
 * spins left and, once the dialog closes, the awarded prize. Dispose puts the seed's sectors back
 * and leaves social network mode, since both outlive a test.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using winSystem;
using Xunit;
using static TestGame;

public class WheelTests : IDisposable
{
	/// <summary>
	/// A deep copy of the seed's sectors, taken before they are changed. It is null when no test
	/// opened the wheel, and then nothing is restored.
	/// </summary>
	private JsonNode mSavedSectors;

	/// <summary>Puts back the seed's sectors, forgets the player and leaves the real network.</summary>
	public void Dispose()
	{
		if (mSavedSectors != null)
		{
			GameHost.server.seed["game"]["wheel"]["sectors"] = mSavedSectors;
		}
		if (Singleton<Social.SNManager>.instance.socialNetworkMode)
		{
			Singleton<Social.SNManager>.instance.InitNetwork(false, null);
			Facebook.Unity.FB.LogOut();
		}
		ForgetPlayer();
	}

	/// <summary>Starts as the seed's player p1 (40 gold) in the city and opens the wheel as the city's
	/// button does; the server will win the sector a_win (seed sectors: 0 gold 5, 1 silver 300,
	/// 2 tickets 3, 3 item 105, 4 silver 150, 5 one spin, 6 tickets 1, 7 jackpot 100 gold).</summary>
	private WheelOfFortuneWindow Open(int a_win, Action<JsonObject> a_change = null)
	{
		StartInCity(a_change);
		CloseWindows();
		JsonArray sectors = (JsonArray)GameHost.server.seed["game"]["wheel"]["sectors"];
		// The copy must be taken before the weights change, or Dispose would restore the changed
		// ones.
		mSavedSectors = sectors.DeepClone();
		for (int i = 0; i < sectors.Count; i++)
		{
			// With weight 1 on a_win and 0 elsewhere, the server's pick is always a_win. For a_win
			// 2, the weights read 0,0,1,0,0,0,0,0.
			sectors[i]["weight"] = i == a_win ? 1 : 0;
		}
		Expect("getWheel", Singleton<WheelData>.instance.OpenWheelWindow);
		return (WheelOfFortuneWindow)Singleton<WinManager>.instance.activeWindow;
	}

	/// <summary>Spins and runs until the wheel stops; returns the seconds it took.</summary>
	private static float SpinToStop(WheelOfFortuneWindow a_window, bool a_slowDown = false)
	{
		float start = Time.time;
		Expect("spinWheel", () => GameHost.Execute("tap WheelOfFortuneWindow OnSpinClick"));
		if (a_slowDown)
		{
			// A second click while the wheel turns slows it down.
			a_window.OnSpinClick();
		}
		// Fails if the prize dialog has not shown within 10 seconds.
		Assert.True(EngineHost.RunUntil(() => a_window.priseDialog.gameObject.activeSelf, 10));
		return Time.time - start;
	}

	private static float WheelAngle(WheelOfFortuneWindow a_window)
	{
		return a_window.wheel.transform.localRotation.eulerAngles.z;
	}

	[Fact]
	public void TheWindowShowsTheSectorsAndTheSpinsLeft()
	{
		WheelOfFortuneWindow window = Open(0);
		WheelOfFortuneSlot[] slots = window.wheel.GetComponentsInChildren<WheelOfFortuneSlot>();
		Assert.Equal(8, slots.Length);
		Assert.Equal(new[] { "5", "300", "3" }, slots.Take(3).Select(s => s.ammoLabel.text));
		Assert.Equal("coin_silver_phone", slots[1].icon.spriteName);
		Assert.True(slots[3].iconHolder.activeSelf && !slots[3].ammoLabel.gameObject.activeSelf);
		Assert.Equal("3", window.spinsLabel.text);
		Assert.False(window.priseDialog.gameObject.activeSelf);

		// A sector shown again while dimmed takes its own colours back.
		Color color = slots[1].icon.color;
		slots[1].UpdateShading(0.5f);
		slots[1].Show(Singleton<WheelData>.instance.GetSlotData(1));
		Assert.Equal(color, slots[1].icon.color);
	}

	[Fact]
	public void ASpinStopsOnTheWonSectorAndTheDialogShowsItsPrize()
	{
		WheelOfFortuneWindow window = Open(2);
		SpinToStop(window);
		// There are eight sectors of 45 degrees: sector 2 stops at 270 and sector 7 at 45, both
		// 360 minus 45 times the index. Spins fall from 3 to 2 on both client and server.
		Assert.Equal(270f, WheelAngle(window), 2);
		Assert.Equal(2, Singleton<WheelData>.instance.winIndex);
		Assert.Equal("icon_ticket", window.priseDialog.icon.spriteName);
		Assert.Equal("3", window.priseDialog.ammoLabel.text);
		Assert.Equal("2", window.spinsLabel.text);
		Assert.Equal(2, (int)GameHost.server.players["p1"]["wheel"]["spins"]);
	}

	[Fact]
	public void ATapWhileTheWheelTurnsSlowsItDownAndItStillStopsOnTheWonSector()
	{
		WheelOfFortuneWindow window = Open(7);
		// Even when slowed down, the spin ends within 3.5 seconds and on sector 7, the 100-gold
		// jackpot.
		Assert.InRange(SpinToStop(window, true), 0f, 3.5f);
		Assert.Equal(45f, WheelAngle(window), 2);
		Assert.Equal("100", window.priseDialog.ammoLabel.text);
		Assert.Equal("coin_gold_phone", window.priseDialog.icon.spriteName);
	}

	[Fact]
	public void ClosingTheDialogAwardsThePrizeAndTheCounterRises()
	{
		WheelOfFortuneWindow window = Open(0);
		SpinToStop(window);
		TopPanelGoldComponent gold = (TopPanelGoldComponent)GameHost.Find("TopPanelGoldComponent");
		Assert.Equal("40", gold.valueLabel.text);
		GameHost.Tap("WheelOfFortunePriseDialog", "Close");
		EngineHost.RunFrames(10);
		// Closing the dialog awards 5 gold on top of 40. The counter passes through 41 to 44, ends
		// at 45, and the win index goes back to -1.
		Assert.InRange(int.Parse(gold.valueLabel.text), 41, 44);
		EngineHost.RunFor(2);
		Assert.Equal("45", gold.valueLabel.text);
		Assert.Equal(45, Singleton<User>.instance.gold);
		Assert.False(window.priseDialog.gameObject.activeSelf);
		Assert.Equal(-1, Singleton<WheelData>.instance.winIndex);
	}

	[Fact]
	public void WithSharingOnTheWinIsPosted()
	{
		WheelOfFortuneWindow window = Open(1);
		// After the login to the real network the share toggle is on, so closing the dialog posts
		// once, with the wheel-win picture.
		new Social.SNLoginManager().LoginToRealNetwork(a_token => { });
		EngineHost.RunFrames(3);
		int sent = Facebook.Unity.FB.Sent.Count;
		SpinToStop(window);
		Assert.True(window.priseDialog.shareToggle.value);
		GameHost.Tap("WheelOfFortunePriseDialog", "Close");
		Assert.Equal(sent + 1, Facebook.Unity.FB.Sent.Count);
		Assert.EndsWith("viral_win_wheel_fortune.png", (string)Facebook.Unity.FB.Sent.Last()["picture"]);
	}

	[Fact]
	public void WithNoSpinsLeftTheSpinIsRefused()
	{
		// With 0 spins the button is disabled, and a tap sends no spinWheel.
		WheelOfFortuneWindow window = Open(0, p => p["wheel"] = new JsonObject { ["spins"] = 0 });
		Assert.False(window.spinButton.isEnabled);
		int from = GameHost.server.log.Count;
		GameHost.Execute("tap WheelOfFortuneWindow OnSpinClick");
		Assert.DoesNotContain("spinWheel", GameHost.server.log.Skip(from));
		Assert.False(window.priseDialog.gameObject.activeSelf);
	}
}
