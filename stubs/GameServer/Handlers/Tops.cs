// Stand-in for the game's server: the tops. The seed's game "tops" lists the categories: a rating
// ranks by a key of the player's data ("score"); a challenge ("view": "challenge") by the exp
// gained since it started (for the people who are not players, by the seed's "scores"), lasts
// "length" seconds and pays "rewards" (gold by place). Ranked are the players, the show targets
// and the bots; friends are the player and the bots. Under the player's key "tops": each
// challenge's end ("endAt", unix seconds), starting exp and final table once ended, the awards not
// yet received ("awards") and the places last shown ("seen"), which give the change of place. A
// challenge ended for the player pushes a TopReward event and starts again.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		public static JsonNode topsList(Call c)
		{
			JsonObject state = TopsState(c);
			return new JsonArray(TopsCategories(c).Select(cat =>
			{
				JsonObject desc = TopsDescription(cat, TopsTimeRemain(state, cat));
				if (state[(string)cat["name"]]?["previous"] != null)
				{
					desc["previous"] = TopsDescription(cat, 0);
				}
				return (JsonNode)desc;
			}).ToArray());
		}

		public static JsonNode topsRankTableCurrent(Call c)
		{
			return TopsRank(c, TopsPeople(c), "");
		}

		public static JsonNode topsRankTableFriends(Call c)
		{
			return TopsRank(c, Game(c)["bots"].AsArray().Cast<JsonObject>().Append(ShowPlayer(c.Player())), "/friends");
		}

		/// <summary>The final table of the challenge that ended last; empty before one has ended.</summary>
		public static JsonNode topsRankTablePrevious(Call c)
		{
			JsonObject cat = TopsCategory(c, (string)c.data);
			return TopsState(c)[(string)cat["name"]]?["previous"]?.DeepClone() ?? new JsonArray();
		}

		public static JsonNode topsGetById(Call c)
		{
			JsonObject cat = TopsCategory(c, (string)c.data);
			return TopsDescription(cat, TopsTimeRemain(TopsState(c), cat));
		}

		/// <summary>The seconds left of the player's challenge in the category; 0 for a rating.</summary>
		private static long TopsTimeRemain(JsonObject state, JsonObject cat)
		{
			JsonNode challenge = state[(string)cat["name"]];
			return challenge == null ? 0 : (long)challenge["endAt"] - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>Gives the oldest award not yet received.</summary>
		public static JsonNode topsReceiveReward(Call c)
		{
			JsonObject p = c.Player();
			JsonArray awards = TopsState(c)["awards"].AsArray();
			if (awards.Count == 0)
			{
				throw new CallError(400, "no top award to receive");
			}
			foreach (var resource in (JsonObject)awards[0])
			{
				Give(p, resource.Key, (int)resource.Value);
			}
			awards.RemoveAt(0);
			return ShowResources(p);
		}

		private static IEnumerable<JsonObject> TopsCategories(Call c)
		{
			return Game(c)["tops"].AsArray().Cast<JsonObject>();
		}

		private static JsonObject TopsCategory(Call c, string name)
		{
			return TopsCategories(c).FirstOrDefault(t => (string)t["name"] == name) ?? throw new CallError(400, "no top " + name);
		}

		private static IEnumerable<JsonObject> TopsPeople(Call c)
		{
			return Game(c)["showTargets"].AsArray().Concat(Game(c)["bots"].AsArray()).Cast<JsonObject>()
				.Concat(c.server.players.Values.Where(p => p["user"] != null).Select(ShowPlayer));
		}

		private static JsonArray TopsRank(Call c, IEnumerable<JsonObject> people, string table)
		{
			JsonObject cat = TopsCategory(c, (string)c.data);
			JsonObject seen = (JsonObject)(TopsState(c)["seen"][(string)cat["name"] + table] ??= new JsonObject());
			return TopsTable(c, cat, people, seen);
		}

		/// <summary>The people by score, the highest first; with a_seen, the change of place since the
		/// places it holds, which it then takes.</summary>
		private static JsonArray TopsTable(Call c, JsonObject cat, IEnumerable<JsonObject> people, JsonObject a_seen)
		{
			JsonArray rewards = cat["rewards"] as JsonArray;
			JsonArray table = new JsonArray();
			foreach (var entry in people.Select(u => (user: u, score: TopsScore(c, cat, u))).OrderByDescending(e => e.score))
			{
				int place = table.Count + 1;
				string id = (string)entry.user["id"];
				JsonObject row = new JsonObject { ["place"] = place, ["user"] = entry.user.DeepClone(), ["score"] = entry.score };
				if (a_seen?[id] != null)
				{
					row["diff"] = (int)a_seen[id] - place;
				}
				if (a_seen != null)
				{
					a_seen[id] = place;
				}
				if (rewards != null && place <= rewards.Count)
				{
					row["reward"] = new JsonObject { ["gold"] = rewards[place - 1].DeepClone() };
				}
				table.Add(row);
			}
			return table;
		}

		private static int TopsScore(Call c, JsonObject cat, JsonObject person)
		{
			if ((string)cat["view"] != "challenge")
			{
				return (int?)person[(string)cat["score"]] ?? 0;
			}
			if (!c.server.players.TryGetValue((string)person["id"], out JsonObject player))
			{
				return (int?)cat["scores"]?[(string)person["id"]] ?? 0;
			}
			return TopsExp(player) - ((int?)player["tops"]?[(string)cat["name"]]?["startExp"] ?? TopsExp(player));
		}

		private static int TopsExp(JsonObject p)
		{
			return (int?)p["user"]["exp"] ?? 0;
		}

		private static JsonObject TopsDescription(JsonObject cat, long timeRemain)
		{
			JsonObject desc = new JsonObject();
			foreach (string key in new[] { "name", "view", "panel_icon", "title", "description", "icon", "rating_icon" })
			{
				desc[key] = cat[key]?.DeepClone();
			}
			if (cat["rewards"] is JsonArray rewards)
			{
				desc["rewards_main"] = new JsonObject { ["gold"] = rewards[0].DeepClone() };
				desc["rewards_total"] = rewards.Count;
				desc["prize_pool"] = new JsonObject { ["gold"] = rewards.Sum(r => (int)r) };
				desc["time_remain"] = Math.Max(0, timeRemain);
			}
			return desc;
		}

		/// <summary>The player's tops, each challenge that has ended for the player ended: its final
		/// table kept, its award waiting and told by a TopReward event, the next one started.</summary>
		private static JsonObject TopsState(Call c)
		{
			JsonObject p = c.Player();
			JsonObject state = (JsonObject)(p["tops"] ??= new JsonObject { ["awards"] = new JsonArray(), ["seen"] = new JsonObject() });
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			foreach (JsonObject cat in TopsCategories(c).Where(t => (string)t["view"] == "challenge"))
			{
				JsonNode challenge = state[(string)cat["name"]] ??= new JsonObject { ["endAt"] = now + (long)cat["length"], ["startExp"] = TopsExp(p) };
				if (now < (long)challenge["endAt"])
				{
					continue;
				}
				JsonArray table = TopsTable(c, cat, TopsPeople(c), null);
				JsonNode mine = table.First(r => (string)r["user"]["id"] == (string)p["user_id"]);
				JsonObject reward = (JsonObject)mine["reward"]?.DeepClone() ?? new JsonObject();
				challenge["previous"] = table;
				challenge["endAt"] = now + (long)cat["length"];
				challenge["startExp"] = TopsExp(p);
				state["awards"].AsArray().Add(reward);
				p["pendingEvents"].AsArray().Add(new JsonObject { ["name"] = "TopReward", ["top"] = cat["name"].DeepClone(), ["place"] = mine["place"].DeepClone(), ["reward"] = reward.DeepClone() });
			}
			return state;
		}
	}
}
