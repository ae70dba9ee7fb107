/*
 * Checks the A/B test values and the restart button, which clears those values and logs in again.
 * The assembly attribute makes every test class run one at a time, since they all share the
 * singleton game host.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void ABTestsAnswerParsedValuesAndDefaults()
	{
		ABTests tests = new ABTests();
		// A parsed test answers its value, a test that was never parsed answers the default passed
		// in, and Reset drops the parsed values.
		tests.ParseABTests(JSON.Parse("{\"BANK\":2}"));
		Assert.Equal(2, tests.GetTest(ABTests.E_TestTypes.BANK, 0));
		Assert.Equal(7, tests.GetTest(ABTests.E_TestTypes.SOCIAL_WINDOW, 7));
		tests.Reset();
		Assert.Equal(0, tests.GetTest(ABTests.E_TestTypes.BANK, 0));
	}

	[Fact]
	public void RestartButtonRestartsTheGame()
	{
		TestGame.StartAsSeedPlayer();
		EngineHost.LoadLevelNow(GameModel.START_SCENE);
		Component button = GameHost.Find("RestartGameButton");
		int restarts = 0;
		System.Action onRestart = () => restarts++;
		// Subscribed here and removed right after the frame, so restarts in later tests are not
		// counted.
		GameModel.instance.OnGameRestart += onRestart;
		GameModel.instance.abTests.ParseABTests(JSON.Parse("{\"BANK\":2}"));
		int from = GameHost.server.log.Count;

		GameHost.Tap("RestartGameButton", "OnClick");
		EngineHost.Frame();
		GameModel.instance.OnGameRestart -= onRestart;

		Assert.Equal(1, restarts);
		Assert.Equal(0, GameModel.instance.abTests.GetTest(ABTests.E_TestTypes.BANK, 0));
		// The restart destroys the button, and a login request follows within five seconds.
		Assert.True(button == null);
		Assert.True(EngineHost.RunUntil(() => GameHost.server.log.Skip(from).Contains("login"), 5));
	}
}
