// Stand-in for the game's server: the TV show. Opponents are the seed's game "showTargets" and the
// other players, of the other sex; friends are the seed's bots. A player's show score is ten times
// their skill for the show type (1 to 3, from "skills") plus the items they wear; the higher score
// wins, a tie goes to the player. A won show drops an item of the seed's "showDrops" for each star
// of the opponent into the player's inventory, and its reward waits under the player's key "show" until it is claimed; a lost
// one gives its exp at once. House drops are the inbox's HomeDropItem events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		private const int SHOW_TARGETS_PAGE = 3;
		private const int SHOW_AD_MULTIPLIER = 2;

		/// <summary>The next opponents of the other sex, going round the candidates.</summary>
		public static JsonNode getShowTargets(Call c)
		{
			JsonObject p = c.Player();
			JsonObject me = ShowPlayer(p);
			int type = ShowType(c);
			List<JsonObject> candidates = ShowCandidates(c).Where(t => (string)t["sex"] != (string)me["sex"]).ToList();
			JsonObject show = ShowState(p);
			int next = (int?)show["nextTarget"] ?? 0;
			JsonArray targets = new JsonArray();
			for (int i = 0; i < Math.Min(SHOW_TARGETS_PAGE, candidates.Count); i++)
			{
				JsonObject target = (JsonObject)candidates[(next + i) % candidates.Count].DeepClone();
				target["stars"] = Stars(me, target, type);
				targets.Add(target);
			}
			show["nextTarget"] = candidates.Count == 0 ? 0 : (next + targets.Count) % candidates.Count;
			return targets;
		}

		/// <summary>Each friend's system_id with its stars for the show type.</summary>
		public static JsonNode getFriendsShowInfo(Call c)
		{
			JsonObject me = ShowPlayer(c.Player());
			int type = ShowType(c);
			return new JsonArray(Game(c)["bots"].AsArray().Select(f => (JsonNode)new JsonObject
			{
				["system_id"] = f["system_id"].DeepClone(),
				["stars"] = Stars(me, (JsonObject)f, type)
			}).ToArray());
		}

		public static JsonNode startShow(Call c)
		{
			JsonObject p = c.Player();
			JsonObject me = ShowPlayer(p);
			int type = ShowType(c);
			string targetId = (string)c.data["targetId"];
			JsonObject target = ShowCandidates(c).Concat(Game(c)["bots"].AsArray().Cast<JsonObject>()).FirstOrDefault(t => (string)t["id"] == targetId);
			if (target == null)
			{
				throw new CallError(400, "no opponent " + targetId);
			}
			int stars = Stars(me, target, type);
			bool win = ShowScore(me, type) >= ShowScore(target, type);
			int exp = (win ? 10 : 2) * stars;
			int silver = win ? 25 * stars : 0;
			JsonObject show = ShowState(p);
			JsonArray drops = new JsonArray();
			if (win)
			{
				JsonArray showDrops = Game(c)["showDrops"].AsArray();
				JsonArray inventory = (JsonArray)(p["user"]["inventory"] ??= new JsonArray());
				int wins = (int?)show["wins"] ?? 0;
				for (int i = 0; i < stars; i++)
				{
					JsonNode drop = showDrops[(wins + i) % showDrops.Count];
					drops.Add(drop.DeepClone());
					inventory.Add(drop.DeepClone());
				}
				show["wins"] = wins + 1;
				show["bonus"] = new JsonObject { ["exp"] = exp, ["silver"] = silver };
				show["canPublish"] = true;
			}
			else
			{
				GiveExp(p, exp);
			}
			return new JsonObject
			{
				["win"] = win,
				["expReward"] = exp,
				["silverReward"] = silver,
				["opponents"] = new JsonArray(me, target.DeepClone()),
				["dropItems"] = drops,
				["resources"] = ShowResources(p)
			};
		}

		/// <summary>Gives the won show's exp and silver, times SHOW_AD_MULTIPLIER when "ad" is true.</summary>
		public static JsonNode receiveShowBonus(Call c)
		{
			JsonObject p = c.Player();
			JsonObject show = ShowState(p);
			if (!(show["bonus"] is JsonObject bonus))
			{
				throw new CallError(400, "no show bonus to receive");
			}
			int multiplier = (bool?)c.data?["ad"] == true ? SHOW_AD_MULTIPLIER : 1;
			GiveExp(p, (int)bonus["exp"] * multiplier);
			Give(p, "silver", (int)bonus["silver"] * multiplier);
			show.Remove("bonus");
			return ShowResources(p);
		}

		/// <summary>Counts the won show's photo as published, once.</summary>
		public static JsonNode publishWinPhoto(Call c)
		{
			JsonObject show = ShowState(c.Player());
			if ((bool?)show["canPublish"] != true)
			{
				throw new CallError(400, "no won show to publish");
			}
			show["canPublish"] = false;
			show["photosPublished"] = ((int?)show["photosPublished"] ?? 0) + 1;
			return null;
		}

		/// <summary>Takes the drop out of the inbox and puts its item in the player's inventory.</summary>
		public static JsonNode receiveHomeDropItem(Call c)
		{
			JsonObject p = c.Player();
			JsonArray inbox = (JsonArray)p["inbox"];
			JsonNode drop = inbox.FirstOrDefault(e => (string)e["class"] == "HomeDropItem" && (string)e["data"]["dropID"] == (string)c.data["dropID"]);
			if (drop == null)
			{
				throw new CallError(400, "no home drop " + c.data["dropID"]);
			}
			JsonNode user = p["user"];
			user["inventory"] ??= new JsonArray();
			user["inventory"].AsArray().Add(drop["data"]["itemID"].DeepClone());
			inbox.Remove(drop);
			return null;
		}

		private static int ShowType(Call c)
		{
			int type = (int?)c.data?["showType"] ?? 0;
			if (type < 1 || type > 3)
			{
				throw new CallError(400, "no show type " + type);
			}
			return type;
		}

		private static JsonObject ShowState(JsonObject p)
		{
			return (JsonObject)(p["show"] ??= new JsonObject());
		}

		/// <summary>The player as the game reads players: the "user" data with the id.</summary>
		private static JsonObject ShowPlayer(JsonObject p)
		{
			JsonObject player = (JsonObject)p["user"].DeepClone();
			player["id"] = p["user_id"].DeepClone();
			return player;
		}

		private static IEnumerable<JsonObject> ShowCandidates(Call c)
		{
			JsonObject me = c.Player();
			return Game(c)["showTargets"].AsArray().Cast<JsonObject>()
				.Concat(c.server.players.Values.Where(o => o != me && o["user"]?["sex"] != null).Select(ShowPlayer));
		}

		private static int ShowScore(JsonObject player, int type)
		{
			return 10 * (int)player["skills"][type - 1] + player["appearance"].AsArray().Count;
		}

		/// <summary>How hard the opponent is: 1 star under the player's score by more than 5, 3 above it
		/// by more than 5, else 2.</summary>
		private static int Stars(JsonObject me, JsonObject target, int type)
		{
			int diff = ShowScore(target, type) - ShowScore(me, type);
			return diff < -5 ? 1 : diff > 5 ? 3 : 2;
		}

		private static void GiveExp(JsonObject p, int exp)
		{
			p["user"]["exp"] = ((int?)p["user"]["exp"] ?? 0) + exp;
		}

		private static JsonObject ShowResources(JsonObject p)
		{
			JsonNode user = p["user"];
			return new JsonObject
			{
				["moneyReal"] = user["moneyReal"]?.DeepClone(),
				["moneyGame"] = user["moneyGame"]?.DeepClone(),
				["tickets"] = user["tickets"]?.DeepClone(),
				["exp"] = user["exp"]?.DeepClone() ?? 0
			};
		}
	}
}
