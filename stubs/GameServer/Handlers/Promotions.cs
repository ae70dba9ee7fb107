// Stand-in for the game's server: promotions. The player's "promotions" go out with its data
// (Player.cs). A special offer sells the goods of its params ({type, value}: gold, silver,
// tickets, an item into the inventory, wheel spins) while its time lasts, for its price in gold,
// or, when its params say realMoney, for the store's receipt. The decor events' bundles are the
// seed's content "events": each names its config (key to asset name) and its assets, blank
// placeholder art: an array [width, height] is a texture, an object a prefab's components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		public static JsonNode buySpecialOffer(Call c)
		{
			JsonObject p = c.Player();
			JsonNode offer = ((JsonArray)p["promotions"]).FirstOrDefault(o => (string)o["type"] == "SpecialOffer" && (string)o["name"] == (string)c.data["name"]);
			if (offer == null || (long)offer["date_finishAt"] <= DateTimeOffset.UtcNow.ToUnixTimeSeconds())
			{
				throw new CallError(400, "no special offer " + c.data["name"]);
			}
			JsonNode offerParams = offer["params"];
			int price = (int)offerParams["price"];
			if ((bool?)offerParams["realMoney"] == true)
			{
				if (string.IsNullOrEmpty((string)c.data["receipt"]))
				{
					throw new CallError(402, "the offer is not paid");
				}
			}
			else if ((int)p["user"]["moneyReal"] < price)
			{
				throw new CallError(400, "not enough gold");
			}
			else
			{
				Give(p, "gold", -price);
			}
			foreach (JsonNode good in (JsonArray)offerParams["goods"])
			{
				string type = ((string)good["type"]).ToLowerInvariant();
				int value = int.Parse((string)good["value"]);
				if (type == "item")
				{
					(p["user"]["inventory"] ??= new JsonArray()).AsArray().Add(value);
				}
				else if (type == "wheelspins")
				{
					WheelState(c)["spins"] = (int)WheelState(c)["spins"] + value;
				}
				else
				{
					Give(p, type, value);
				}
			}
			return ShowResources(p);
		}

		/// <summary>Stores each decor event's bundle under bundles/name: its main asset (named as the
		/// bundle) carries the config and the assets.</summary>
		private static void EventBundles(Call c)
		{
			foreach (KeyValuePair<string, JsonNode> e in (JsonObject)c.server.seed["content"]["events"])
			{
				JsonObject assets = (JsonObject)e.Value["assets"].DeepClone();
				JsonArray names = new JsonArray(assets.Select(a => (JsonNode)a.Key).ToArray());
				assets[e.Key + "_config"] = e.Value["config"].ToJsonString();
				assets[e.Key] = new JsonObject { ["CalendarEvent.CEAssets"] = new JsonObject { ["config"] = e.Key + "_config", ["allAssets"] = names } };
				c.server.files["bundles/" + e.Key] = Encoding.UTF8.GetBytes(assets.ToJsonString());
			}
		}
	}
}
