// Stand-in for the game's server: the player's data that the game asks for after login, and the
// claims of achievement, daily and admin bonuses, answered with the player's resources. Game-wide
// data comes from the seed's "game"; the player's own from its keys user, achievements, dailyBonus,
// inbox, work, tryedItems, trySets, promotions and abTests. Times left are kept as deadlines
// (key + "At", unix seconds).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		public static JsonNode getCurrentUser(Call c)
		{
			JsonObject p = c.Player();
			JsonObject game = Game(c);
			JsonObject user = (JsonObject)p["user"];
			user["system_id"] ??= 1000 + c.server.players.Keys.ToList().IndexOf((string)p["user_id"]);
			JsonObject answerUser = (JsonObject)user.DeepClone();
			answerUser["id"] = p["user_id"].DeepClone();
			answerUser["buffs"] = WorkingBuffs(user);
			JsonObject progress = new JsonObject();
			JsonObject unclaimed = new JsonObject();
			foreach (var a in (JsonObject)p["achievements"])
			{
				progress[a.Key] = new JsonArray((int)a.Value["claimed"], (int)a.Value["progress"]);
				if ((int)a.Value["claimed"] < (int)a.Value["level"])
				{
					unclaimed[a.Key] = new JsonObject { ["level"] = (int)a.Value["level"], ["progress"] = (int)a.Value["progress"] };
				}
			}
			answerUser["achievements"] = progress;
			JsonArray achievements = (JsonArray)game["achievements"].DeepClone();
			foreach (JsonNode a in achievements)
			{
				a["endIn"] = (string)a["period"] == "daily" ? (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds : 0;
			}
			JsonObject body = new JsonObject
			{
				["user"] = answerUser,
				["settings"] = game["settings"].DeepClone(),
				["achievementsList"] = achievements,
				["achivements"] = unclaimed,
				["dailyBonus"] = DailyBonus(p, game),
				["inbox"] = p["inbox"].DeepClone(),
				["jobs"] = game["jobs"].DeepClone(),
				["itemCrossTypes"] = game["itemCrossTypes"].DeepClone(),
				["roomsUnlock"] = game["roomsUnlock"].DeepClone(),
				["tryedItems"] = p["tryedItems"].DeepClone(),
				["trySets"] = p["trySets"].DeepClone(),
				["promotions"] = new JsonArray(((JsonArray)p["promotions"]).Select(o => WithTimeLeft((JsonObject)o, "date_finish")).ToArray())
			};
			if (p["work"] is JsonObject work)
			{
				body["work"] = WithTimeLeft(work, "endIn");
			}
			return body;
		}

		public static JsonNode getBots(Call c)
		{
			c.Player();
			return Game(c)["bots"].DeepClone();
		}

		public static JsonNode getSkillImprovements(Call c)
		{
			c.Player();
			return Game(c)["skillImprovements"].DeepClone();
		}

		public static JsonNode getABTests(Call c)
		{
			return c.Player()["abTests"].DeepClone();
		}

		/// <summary>Claims the lowest unclaimed level of the achievement named (its iname).</summary>
		public static JsonNode receiveAchievementBonus(Call c)
		{
			JsonObject p = c.Player();
			JsonNode entry = Game(c)["achievements"].AsArray().FirstOrDefault(a => (string)a["iname"] == (string)c.data);
			JsonNode state = entry == null ? null : p["achievements"][((int)entry["id"]).ToString()];
			if (state == null || (int)state["claimed"] >= (int)state["level"])
			{
				throw new CallError(400, "no achievement bonus to receive: " + c.data);
			}
			int claimed = (int)state["claimed"] + 1;
			state["claimed"] = claimed;
			Give(p, "gold", int.Parse((string)entry["bonuses"][claimed - 1]));
			return ShowResources(p);
		}

		/// <summary>Gives the reward of the streak's day, once a day.</summary>
		public static JsonNode receiveDailyBonus(Call c)
		{
			JsonObject p = c.Player();
			JsonObject bonus = DailyBonus(p, Game(c));
			if (!(bool)bonus["ready"])
			{
				throw new CallError(400, "daily bonus already received");
			}
			JsonNode reward = bonus["rewards"][(int)bonus["days"] - 1];
			Give(p, "gold", (int)reward["gold"]);
			Give(p, "tickets", (int)reward["tickets"]);
			p["dailyBonus"]["received"] = true;
			return ShowResources(p);
		}

		/// <summary>Gives the admin bonus of that id (its first resource) and takes it from the inbox.</summary>
		public static JsonNode receiveAdminBonus(Call c)
		{
			JsonObject p = c.Player();
			JsonArray inbox = (JsonArray)p["inbox"];
			JsonNode bonus = inbox.FirstOrDefault(e => (string)e["class"] == "AdminBonus" && (string)e["data"]["id"] == (string)c.data["id"]);
			if (bonus == null)
			{
				throw new CallError(400, "no admin bonus " + c.data["id"]);
			}
			JsonNode resource = bonus["data"]["bonuses"][0];
			Give(p, (string)resource["type"], int.Parse((string)resource["value"]));
			inbox.Remove(bonus);
			return ShowResources(p);
		}

		private static JsonObject Game(Call c)
		{
			return (JsonObject)c.server.seed["game"];
		}

		/// <summary>Adds an amount of gold, silver or tickets to the player's resources.</summary>
		private static void Give(JsonObject p, string type, int amount)
		{
			string key = type.ToLowerInvariant() switch { "gold" => "moneyReal", "silver" => "moneyGame", "tickets" => "tickets", _ => throw new CallError(400, "unknown resource " + type) };
			p["user"][key] = ((int?)p["user"][key] ?? 0) + amount;
		}

		/// <summary>The daily bonus as the game reads it. A new day moves the streak on, or back to
		/// day 1 after a missed day; after the last reward it starts again.</summary>
		private static JsonObject DailyBonus(JsonObject p, JsonObject game)
		{
			JsonNode state = p["dailyBonus"];
			JsonArray rewards = (JsonArray)game["dailyBonus"];
			string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
			string last = (string)state["lastDay"];
			if (last != null && last != today)
			{
				bool streak = last == DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd");
				state["days"] = streak ? (int)state["days"] % rewards.Count + 1 : 1;
				state["received"] = false;
			}
			state["lastDay"] = today;
			return new JsonObject { ["days"] = (int)state["days"], ["ready"] = !(bool)state["received"], ["rewards"] = rewards.DeepClone() };
		}

		/// <summary>A copy whose key holds the seconds left until its deadline; a seed's value starts
		/// its deadline at first use.</summary>
		private static JsonObject WithTimeLeft(JsonObject o, string key)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			o[key + "At"] ??= now + (long)o[key];
			JsonObject copy = (JsonObject)o.DeepClone();
			copy.Remove(key + "At");
			copy[key] = Math.Max(0, (long)o[key + "At"] - now);
			return copy;
		}
	}
}
