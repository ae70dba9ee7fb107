/*
 * Checks the tutorial's request sender, which is put in front of the game's sender for a new
 * guest. Requests with a scripted body in SCRIPT are answered locally after a short delay. Others
 * go to the server with a tutorial mark, and startShow is dropped. Unwrapping sends what was faked
 * plus the script's post data, and skipping sends the steps left plus the skip data. The last test
 * checks how the icon viewer places an icon by sex and saves it back to the config.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using SimpleJSON;
using tutorial;
using UnityEngine;
using Xunit;
using static TestGame;

public class TutorialTests : IDisposable
{
	/// <summary>
	/// The script has a body only for getBots; changeLanguage is listed without one.
	/// &lt;USER_ID&gt; is filled in by ResponsePreprocessor, and the answer's ET_TUTOR_HI is
	/// expected to come back as the text from the tutor file that Wrap loads.
	/// </summary>
	private const string SCRIPT = "{\"responses\":[{\"name\":\"getBots\",\"body\":{\"id\":\"<USER_ID>\",\"text\":\"ET_TUTOR_HI\"}},{\"name\":\"changeLanguage\"}]," +
		"\"skip_data\":[{\"name\":\"changeLanguage\",\"data\":{\"language\":\"ru\"}}],\"post_data\":[{\"name\":\"receiveDailyBonus\"}]}";

	private static RequestBehaviour requests
	{
		get { return RequestBehaviour.instance; }
	}

	private static JsonObject player
	{
		get { return GameHost.server.players[Singleton<User>.instance.playerData.id]; }
	}

	/// <summary>
	/// Set by Wrap and cleared by a test that unwraps on its own, so Dispose unwraps only a sender
	/// that is still in place.
	/// </summary>
	private TutorialRequestSender mSender;

	/// <summary>Takes the tutorial's sender away (dropping what it kept) and forgets the guest.</summary>
	public void Dispose()
	{
		if (mSender != null)
		{
			requests.UnwrapSender(true);
		}
		ForgetPlayer();
	}

	/// <summary>Logs a new guest in, then puts the tutorial's sender, made from the script with the
	/// player's id and tutor phrases filled in, in front of the game's sender.</summary>
	private TutorialRequestSender Wrap(params string[] a_steps)
	{
		StartAsNewGuest();
		LocalizationManager locale = Singleton<LocalizationManager>.instance;
		locale.SetFile(locale.currentLocale, new LocalizationManager.SLocFile { name = "tutor", file = new TextAsset("ET_TUTOR_HI=Hello") });
		mSender = new TutorialRequestSender("intro", JSON.Parse(ResponsePreprocessor.Preprocess(SCRIPT)), a_steps);
		requests.WrapSender(mSender);
		return mSender;
	}

	[Fact]
	public void ScriptedRequestIsAnsweredFromTheScriptAfterAPing()
	{
		Wrap();
		JSONNode answer = null;
		requests.SetHandler(RequestBehaviour.Requests.getBots, a => answer = a["body"]);
		int sent = GameHost.server.log.Count;
		requests.Send(RequestBehaviour.Requests.getBots);
		// After 0.05 s no answer has arrived. By 0.15 s it has, carrying the player's id and the
		// localized text, and the server log has not grown.
		EngineHost.RunFor(0.05f);
		Assert.Null(answer);
		EngineHost.RunFor(0.1f);
		Assert.Equal(Singleton<User>.instance.playerData.id, (string)answer["id"]);
		Assert.Equal("Hello", (string)answer["text"]);
		Assert.Equal(sent, GameHost.server.log.Count);
	}

	[Fact]
	public void LoginGoesToTheServer()
	{
		Wrap();
		Expect("login", () => requests.Send(RequestBehaviour.Requests.login, null, "token", Guid.NewGuid().ToString(), "social_network", "anonym"));
	}

	[Fact]
	public void RequestWithoutScriptedBodyGoesToTheServerMarked()
	{
		TutorialRequestSender sender = Wrap();
		requests.Send(RequestBehaviour.Requests.getBots);
		// getBots is answered from the script, while changeLanguage has no body and reaches the
		// server, whose record of the player's language changes to ru.
		Expect("changeLanguage", () => requests.Send(RequestBehaviour.Requests.changeLanguage, null, "language", "ru"));
		StringBuilder last = new StringBuilder();
		sender.AddLastRequestInfo(last);
		Assert.Contains("\"tutorial\":true", last.ToString());
		Assert.Equal("ru", (string)player["language"]);
	}

	[Fact]
	public void BatchOfAScriptedAndAPassedRequestGoesToTheServer()
	{
		Wrap();
		Expect("changeLanguage", () => requests.SendSeveral(null, new RequestFormat(RequestBehaviour.Requests.getBots, null), new RequestFormat(RequestBehaviour.Requests.changeLanguage, new object[] { "language", "ru" })));
		Assert.Equal("ru", (string)player["language"]);
	}

	[Fact]
	public void StartShowIsDropped()
	{
		Wrap();
		JSONNode answer = null;
		requests.SetHandler(RequestBehaviour.Requests.getBots, a => answer = a["body"]);
		int from = GameHost.server.log.Count;
		requests.Send(RequestBehaviour.Requests.startShow, null, "targetId", "t1");
		requests.Send(RequestBehaviour.Requests.getBots);
		EngineHost.RunFor(1f);
		Assert.DoesNotContain("startShow", GameHost.server.log.Skip(from));
		Assert.Equal("Hello", (string)answer["text"]);
	}

	[Fact]
	public void UnwrapSendsTheFakedRequestsAndPostData()
	{
		Wrap();
		requests.Send(RequestBehaviour.Requests.getBots);
		EngineHost.RunFor(0.2f);
		int from = GameHost.server.log.Count;
		Expect("receiveDailyBonus", () => requests.UnwrapSender(false));
		// The sender is already unwrapped here, so clearing mSender keeps Dispose from unwrapping
		// it again.
		mSender = null;
		// The faked getBots is sent for real first, then the post data's receiveDailyBonus.
		Assert.Equal(new[] { "getBots", "receiveDailyBonus" }, GameHost.server.log.Skip(from));
		Assert.True((bool)player["dailyBonus"]["received"]);
	}

	[Fact]
	public void TutorialStepIsSent()
	{
		TutorialRequestSender sender = Wrap("hello", "shop");
		Expect("tutorialStep", sender.SendTutorialStep);
		// Only the first step, hello, is sent.
		Assert.Equal("[\"hello\"]", player["tutorialSteps"]["intro"].ToJsonString());
	}

	[Fact]
	public void SkipSendsTheStepsLeftAndSkipData()
	{
		TutorialRequestSender sender = Wrap("hello", "shop", "show");
		sender.SendTutorialStep();
		// With hello already sent, skipping sends shop and show, so all three are stored. The skip
		// data's changeLanguage sets the language to ru.
		Expect("changeLanguage", sender.SendSkipRequests);
		Assert.Equal("[\"hello\",\"shop\",\"show\"]", player["tutorialSteps"]["intro"].ToJsonString());
		Assert.Equal("ru", (string)player["language"]);
	}

	[Fact]
	public void IconIsPlacedForTheSexAndSavedBack()
	{
		IconsConfig config = new IconsConfig("{\"3\":[{\"m\":{\"name\":\"arrow\",\"x\":10,\"y\":20},\"f\":{\"name\":\"bow\",\"x\":-5,\"y\":7}}]}");
		IconViewer viewer = new GameObject("icons").AddComponent<IconViewer>();
		viewer.IconPrefab = new GameObject("icon").AddComponent<UISprite>();
		viewer.SetConfig(config);
		// false picks the "f" entry, so the icon is bow at (-5, 7).
		viewer.ShowMessage(3, false);
		UISprite icon = viewer.transform.GetChild(0).GetComponent<UISprite>();
		Assert.Equal("bow", icon.spriteName);
		Assert.Equal(new Vector3(-5, 7, 0), icon.transform.localPosition);

		icon.transform.localPosition = new Vector3(11.6f, 7, 0);
		viewer.SaveToConfig(3, false);
		// The moved x of 11.6 is saved as 12, and the "m" entry is kept as it was.
		Assert.Equal("{\"3\":[{\"m\":{\"name\":\"arrow\",\"x\":10,\"y\":20},\"f\":{\"name\":\"bow\",\"x\":12,\"y\":7}}]}", config.ToJson());
	}
}
