// Stand-in for the game's server: settings of a session, login and the social requests.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>A guest token; the player behind it is made at its first login.</summary>
		public static JsonNode getAnonymousToken(Call c)
		{
			return new JsonObject { ["token"] = "anon-" + Guid.NewGuid().ToString("N") };
		}

		/// <summary>Finds the player of the token on its network, or makes one from the seed's new
		/// player; starts a session.</summary>
		public static JsonNode login(Call c)
		{
			string token = (string)c.data["token"];
			string network = (string)c.data["social_network"];
			if (string.IsNullOrEmpty(token))
			{
				throw new CallError(403, "no token");
			}
			JsonObject player = c.server.players.Values.FirstOrDefault(p => (string)p["token"] == token && (string)p["social_network"] == network);
			if (player == null)
			{
				player = (JsonObject)c.server.seed["newPlayer"].DeepClone();
				player["user_id"] = "u" + (c.server.players.Count + 1);
				player["token"] = token;
				player["social_network"] = network;
				c.server.players[(string)player["user_id"]] = player;
			}
			player["push_id"] = c.data["push_id"]?.DeepClone();
			player["device_lang"] = c.data["device_lang"]?.DeepClone();
			c.sid = Guid.NewGuid().ToString("N");
			c.server.sessions[c.sid] = (string)player["user_id"];
			c.reply["sid"] = c.sid;
			return new JsonObject
			{
				["user_id"] = player["user_id"].DeepClone(),
				["language"] = player["language"]?.DeepClone(),
				["is_tester"] = player["is_tester"]?.DeepClone() ?? 0
			};
		}

		/// <summary>Keeps the invited friends' markers with the player.</summary>
		public static JsonNode inviteFriendsSocial(Call c)
		{
			JsonObject player = c.Player();
			JsonArray invited = player["invited"] as JsonArray ?? new JsonArray();
			foreach (JsonNode friend in c.data.AsArray())
			{
				invited.Add(friend.DeepClone());
			}
			player["invited"] = invited;
			return null;
		}

		/// <summary>Stores the image and answers the path it is served under.</summary>
		public static JsonNode uploadImage(Call c)
		{
			string path = "images/" + Guid.NewGuid().ToString("N") + ".png";
			c.server.files[path] = Convert.FromBase64String((string)c.data);
			return path;
		}

		public static JsonNode crashReport(Call c)
		{
			c.server.crashReports.Add((JsonObject)c.data.DeepClone());
			return null;
		}
	}
}
