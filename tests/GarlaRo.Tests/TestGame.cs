using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Starts the game as the tests need it and waits for the server's answers.</summary>
public static class TestGame
{
	/// <summary>Starts the game as the seed's player p1 (Anna: skills 4, 3, 5, four items worn;
	/// friends Mia and Leo), its server state fresh from the seed and changed by a_change first, and
	/// runs until its data is in.</summary>
	public static JsonObject StartAsSeedPlayer(Action<JsonObject> a_change = null)
	{
		GameHost.StartServer();
		JsonObject player = (JsonObject)GameHost.server.seed["players"].AsArray().First(p => (string)p["user_id"] == "p1").DeepClone();
		a_change?.Invoke(player);
		GameHost.server.players["p1"] = player;
		PlayerPrefs.DeleteAll();
		FirstSessionData.SetAnonymToken((string)player["token"]);
		Expect("getABTests", GameHost.Start);
		return player;
	}

	/// <summary>Starts the game as the seed's player p1, as StartAsSeedPlayer does, and runs until the
	/// game has taken the player to the city.</summary>
	public static JsonObject StartInCity(Action<JsonObject> a_change = null)
	{
		JsonObject player = StartAsSeedPlayer(a_change);
		Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "City", 5));
		EngineHost.RunFrames(2);
		return player;
	}

	/// <summary>Starts the game as a new guest and runs until its data is in.</summary>
	public static void StartAsNewGuest()
	{
		GameHost.StartServer();
		PlayerPrefs.DeleteAll();
		Expect("getABTests", GameHost.Start);
	}

	/// <summary>Forgets the player's token, so a later start is a new guest's.</summary>
	public static void ForgetPlayer()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	/// <summary>Runs the action, then frames until the server answered the request.</summary>
	public static void Expect(string a_request, Action a_action)
	{
		int from = GameHost.server.log.Count;
		a_action();
		Assert.True(EngineHost.RunUntil(() => GameHost.server.log.Skip(from).Contains(a_request), 10));
		EngineHost.RunFrames(3);
	}

	/// <summary>Runs the action and returns the lines it logged.</summary>
	public static List<string> Log(Action a_run)
	{
		List<string> lines = new List<string>();
		Action<LogType, string> sink = EngineHost.LogSink;
		EngineHost.LogSink = (type, text) => lines.Add(text);
		try
		{
			a_run();
		}
		finally
		{
			EngineHost.LogSink = sink;
		}
		return lines;
	}

	/// <summary>Closes the open windows and those waiting behind them, handing each to a_onActive
	/// first; returns the types closed.</summary>
	public static List<winSystem.BaseWindow.EType> CloseWindows(Action<winSystem.BaseWindow> a_onActive = null)
	{
		winSystem.WinManager windows = Singleton<winSystem.WinManager>.instance;
		List<winSystem.BaseWindow.EType> closed = new List<winSystem.BaseWindow.EType>();
		Action<winSystem.BaseWindow.EType> onClosed = closed.Add;
		windows.OnWindowClosed += onClosed;
		for (int i = 0; i < 8 && windows.activeWindow != null; i++)
		{
			a_onActive?.Invoke(windows.activeWindow);
			windows.CloseActiveWindow();
			EngineHost.RunFrames(2);
		}
		windows.OnWindowClosed -= onClosed;
		return closed;
	}
}
