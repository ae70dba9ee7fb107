// Stand-in for the game's server: office work and skill training. Jobs are the seed's game "jobs"
// (profit, length in minutes, level); the player's active work is its key "work" ({id, endIn} and
// the deadline endInAt, unix seconds). A job pays its profit times the player's level in silver.
// Trainings are the seed's game "skillImprovements": per skill the gold one first, then the silver
// ones, each open to skill values from skillRequiredMin - 1 to skillRequiredMax - 1.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		public static JsonNode workStart(Call c)
		{
			JsonObject p = c.Player();
			JsonNode job = Game(c)["jobs"].AsArray().FirstOrDefault(j => (int)j["id"] == (int)c.data);
			if (job == null || p["work"] != null || (int)job["level"] > (int)p["user"]["level"])
			{
				throw new CallError(400, "cannot start work " + c.data);
			}
			int seconds = (int)job["length"] * 60;
			p["work"] = new JsonObject { ["id"] = (int)job["id"], ["endIn"] = seconds, ["endInAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + seconds };
			return null;
		}

		public static JsonNode workCancel(Call c)
		{
			ActiveJob(c, null);
			c.Player().Remove("work");
			return null;
		}

		/// <summary>Finishes the active work early and pays it. It costs the finish price in gold: the
		/// share of the work left times profit^(5/11), rounded, at least 1; nothing after a watched ad
		/// (data [id, true]).</summary>
		public static JsonNode workSpeedUp(Call c)
		{
			JsonObject p = c.Player();
			bool ad = c.data is JsonArray;
			JsonNode job = ActiveJob(c, (int)(ad ? c.data[0] : c.data));
			int price = ad ? 0 : Math.Max(1, (int)Math.Round(WorkSecondsLeft(p) / 60.0 / (int)job["length"] * Math.Pow((int)job["profit"], 5.0 / 11)));
			if ((int)p["user"]["moneyReal"] < price)
			{
				throw new CallError(400, "not enough gold to finish the work");
			}
			Give(p, "gold", -price);
			return PayWork(p, job);
		}

		public static JsonNode receiveWorkBonus(Call c)
		{
			JsonObject p = c.Player();
			JsonNode job = ActiveJob(c, null);
			if (WorkSecondsLeft(p) > 0)
			{
				throw new CallError(400, "the work is not done");
			}
			return PayWork(p, job);
		}

		/// <summary>Takes the training's prices and raises its skill; answers the player's data.</summary>
		public static JsonNode improveSkill(Call c)
		{
			JsonObject p = c.Player();
			JsonNode user = p["user"];
			JsonArray list = Game(c)["skillImprovements"].AsObject().Select(s => s.Value.AsArray()).FirstOrDefault(l => l.Any(t => (int)t["id"] == (int)c.data));
			JsonNode training = list?.First(t => (int)t["id"] == (int)c.data);
			int skill = training == null ? 0 : (int)training["skill_id"] - 1;
			int value = (int)user["skills"][skill];
			if (training == null || training != list[0] && (value < (int)training["skillRequiredMin"] - 1 || value > (int)training["skillRequiredMax"] - 1))
			{
				throw new CallError(400, "no training " + c.data + " for skill " + value);
			}
			if ((int)user["moneyReal"] < (int)training["priceReal"] || (int)user["moneyGame"] < (int)training["priceIngame"] || (int)user["tickets"] < (int)training["priceTickets"])
			{
				throw new CallError(400, "not enough money for training " + c.data);
			}
			Give(p, "gold", -(int)training["priceReal"]);
			Give(p, "silver", -(int)training["priceIngame"]);
			Give(p, "tickets", -(int)training["priceTickets"]);
			user["skills"][skill] = value + (int)training["improveVal"];
			return ShowPlayer(p);
		}

		/// <summary>The job of the active work, which must be a_id when given.</summary>
		private static JsonNode ActiveJob(Call c, int? a_id)
		{
			JsonNode work = c.Player()["work"];
			if (work == null || a_id != null && (int)work["id"] != a_id)
			{
				throw new CallError(400, "no such active work");
			}
			return Game(c)["jobs"].AsArray().First(j => (int)j["id"] == (int)work["id"]);
		}

		private static long WorkSecondsLeft(JsonObject p)
		{
			return Math.Max(0, (long)WithTimeLeft((JsonObject)p["work"], "endIn")["endIn"]);
		}

		private static JsonObject PayWork(JsonObject p, JsonNode job)
		{
			Give(p, "silver", (int)job["profit"] * (int)p["user"]["level"]);
			p.Remove("work");
			return ShowResources(p);
		}
	}
}
