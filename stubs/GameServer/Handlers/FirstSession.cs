// Stand-in for the game's server: the first session's registration of a new player and the look
// they chose.
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>Registers the player made at its first login with the profile and start look
		/// sent: a player is registered once.</summary>
		public static JsonNode createUser(Call c)
		{
			JsonObject user = (JsonObject)c.Player()["user"];
			if (user["social_name"] != null)
			{
				throw new CallError(400, "user already created");
			}
			foreach (string key in new[] { "social_id", "social_name", "image_url", "sex", "appearance" })
			{
				user[key] = c.data[key]?.DeepClone();
			}
			return null;
		}

		/// <summary>Dresses the player in the items of the look chosen.</summary>
		public static JsonNode setStartUserAppearance(Call c)
		{
			c.Player()["user"]["appearance"] = c.data["items"].DeepClone();
			return null;
		}
	}
}
