// Stand-in for the game's server: the tutorial's progress. Each tutorialStep ("step,tutorial") is
// kept in the player's key "tutorialSteps", the steps passed under each tutorial's name.
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		public static JsonNode tutorialStep(Call c)
		{
			string[] step = ((string)c.data ?? string.Empty).Split(',');
			if (step.Length != 2)
			{
				throw new CallError(400, "bad tutorial step " + c.data);
			}
			JsonObject tutorials = (JsonObject)(c.Player()["tutorialSteps"] ??= new JsonObject());
			((JsonArray)(tutorials[step[1]] ??= new JsonArray())).Add(step[0]);
			return null;
		}
	}
}
