/*
 * Drives the whole game against an in-process test server to check the login path. A guest gets an
 * anonymous token, a player who joined the social network logs in with its access token, and an
 * unreachable server offers a restart; a few request helpers are also checked directly. A login
 * counts as done when the server's request log shows getABTests after a chosen index, so each test
 * reads the log length before it starts the game. Tests that need no saved session clear
 * PlayerPrefs themselves, and Dispose wipes them again after every test.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Communication;
using UnityEngine;
using Xunit;

public class LoginTests : IDisposable
{
	/// <summary>
	/// Runs after every test. PlayerPrefs are deleted and saved so no token or session carries
	/// over, and the server is started again so a test that stopped it does not leave the next one
	/// without a server.
	/// </summary>
	public void Dispose()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		GameHost.StartServer();
	}

	/// <summary>
	/// True once getABTests appears in the log at or after index a_from, within the limit of 10
	/// given to RunUntil. Passing the count taken before the start keeps requests from earlier
	/// tests out of the check.
	/// </summary>
	private static bool LoggedIn(int a_from)
	{
		return EngineHost.RunUntil(() => GameHost.server.log.Skip(a_from).Contains("getABTests"), 10);
	}

	[Fact]
	public void GuestGetsATokenAndLogsInWithIt()
	{
		GameHost.StartServer();
		PlayerPrefs.DeleteAll();
		// The count is taken after the server start and the PlayerPrefs wipe, so only this run's
		// requests are inspected.
		int from = GameHost.server.log.Count;
		GameHost.Start();
		Assert.True(LoggedIn(from));
		string token = FirstSessionData.GetAnonymToken();
		Assert.StartsWith("anon-", token);
		JsonObject player = GameHost.server.players[Singleton<User>.instance.playerData.id];
		Assert.Equal(token, (string)player["token"]);
		// Filtering to the two auth requests ignores other traffic. The expected order shows the
		// token is fetched before login and that each is sent exactly once.
		Assert.Equal(new[] { "getAnonymousToken", "login" }, GameHost.server.log.Skip(from).Where(r => r == "getAnonymousToken" || r == "login"));
	}

	[Fact]
	public void PlayerWhoJoinedFacebookLogsInWithItsToken()
	{
		GameHost.StartServer();
		PlayerPrefs.DeleteAll();
		// Init, the joined event and Clear record this player as joined to the social network. The
		// next start must then log in with the network's token and never ask for an anonymous one.
		FirstSessionData.Init();
		GameEventsDispatcher.DispatchJoinedToSocialNetwork();
		FirstSessionData.Clear();
		int from = GameHost.server.log.Count;
		GameHost.Start();
		Assert.True(LoggedIn(from));
		JsonObject player = GameHost.server.players[Singleton<User>.instance.playerData.id];
		Assert.Equal("fb", (string)player["social_network"]);
		Assert.Equal(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, (string)player["token"]);
		Assert.DoesNotContain("getAnonymousToken", GameHost.server.log.Skip(from));
	}

	[Fact]
	public void GuestLogsInToFacebookFromTheConnectWindowAndLaterStartsStayOnIt()
	{
		TestGame.StartInCity();
		TestGame.CloseWindows();
		GameHost.Execute("tap CityButtonsBehavier ShowTop");
		GameHost.Execute("tap TIToggleController OnSecondToggleClick");
		TestGame.Expect("getABTests", () => GameHost.Execute("tap SocialConnectWindow OnLoginClick"));
		JsonObject player = GameHost.server.players[Singleton<User>.instance.playerData.id];
		// The tuple checks the network and the token in one assertion.
		Assert.Equal(("fb", Facebook.Unity.AccessToken.CurrentAccessToken.TokenString), ((string)player["social_network"], (string)player["token"]));

		// A second start must log in as the same server player, shown by its user_id matching the
		// client's id.
		TestGame.Expect("getABTests", GameHost.Start);
		Assert.Equal((string)player["user_id"], Singleton<User>.instance.playerData.id);
	}

	[Fact]
	public void UnreachableServerOffersRestart()
	{
		GameHost.StartServer();
		// Starting and then stopping leaves the server down, so the game start fails and the
		// screen shows the unreachable message.
		GameHost.StopServer();
		GameHost.Start();
		EngineHost.RunFor(3);
		Assert.Contains("The server cannot be reached.", GameHost.Screen());
		GameHost.StartServer();
		int from = GameHost.server.log.Count;
		// The server is back up before the first dialog button is tapped, so the restart it
		// triggers ends in a login.
		GameHost.Execute("tap ModalDialog OnFirstButtonClick");
		Assert.True(LoggedIn(from));

		// An answer of the connectivity check may start the next check.
		InternetConnection probe = new InternetConnection();
		int answers = 0;
		// The first answer calls CheckInternet again from inside its own callback. answers
		// reaching 2 shows the nested check is answered and not dropped.
		probe.CheckInternet(() => { if (++answers == 1) probe.CheckInternet(() => answers++, null, true); }, null, true);
		Assert.True(EngineHost.RunUntil(() => answers == 2, 5));
	}

	[Fact]
	public void LoggedErrorIsReportedOnce()
	{
		GameHost.Start();
		int from = GameHost.server.crashReports.Count;
		// The same error is logged twice, yet exactly one crash report with log "boom" may appear
		// after index from.
		for (int i = 0; i < 2; i++)
		{
			Debug.LogError("boom");
		}
		EngineHost.RunFrames(3);
		Assert.Single(GameHost.server.crashReports.Skip(from), r => (string)r["log"] == "boom");
	}

	[Fact]
	public void MinorRequestTakesTheSecondSenderOnceItHasASession()
	{
		ServerCommunicator main = new ServerCommunicator(null);
		ServerCommunicator minor = new ServerCommunicator(null);
		// Both communicators are built with null. Only which one turns busy is checked, never an
		// answer.
		DoubleRequestSender sender = new DoubleRequestSender(main, minor);
		sender.AddMinorRequest(new ServerRequest(null, new RequestFormat(RequestBehaviour.Requests.topsGetById, "\"1\"")));
		// Without a session id the minor request goes to main: main turns busy and minor stays
		// idle.
		Assert.False(main.isIdle);
		Assert.True(minor.isIdle);
		((IRequestSender)sender).SetSID("sid");
		// After SetSID, the next minor request goes to the minor communicator.
		sender.AddMinorRequest(new ServerRequest(null, new RequestFormat(RequestBehaviour.Requests.topsGetById, "\"2\"")));
		Assert.False(minor.isIdle);
	}

	[Fact]
	public void RequestCounterCompletesAfterBothAnswers()
	{
		GameHost.Start();
		RequestCounter counter = new RequestCounter(false);
		int completed = 0;
		int answers = 0;
		counter.OnRequestsCompleted += () => completed++;
		// At the first answer the expected value is completed itself, so the check always passes.
		// At the second answer it must still be 0, which proves OnRequestsCompleted fires only
		// after the last answer's handler has run.
		counter.OnHandleAnswer += (r, e) => { answers++; Assert.Equal(answers == 2 ? 0 : completed, completed); };
		counter.Send(RequestBehaviour.Requests.getABTests);
		counter.Send(RequestBehaviour.Requests.getBots);
		EngineHost.RunFrames(5);
		Assert.Equal(2, answers);
		Assert.Equal(1, completed);
	}
}
