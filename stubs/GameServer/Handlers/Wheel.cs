// Stand-in for the game's server: the wheel of fortune. Its sectors are the seed's game "wheel"
// ("sectors": prizes {type, value} with a weight; "spins": what a player starts with); the spins
// left are under the player's key "wheel". A spin takes one, picks a sector at random by weight
// and gives its prize at once: gold, silver or tickets, a jackpot in gold, an item into the
// inventory, spins to the spins left.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		public static JsonNode getWheel(Call c)
		{
			JsonArray sectors = new JsonArray(((JsonArray)Game(c)["wheel"]["sectors"]).Select(s => (JsonNode)new JsonObject
			{
				["type"] = s["type"].DeepClone(),
				["value"] = s["value"].DeepClone()
			}).ToArray());
			return new JsonObject { ["sectors"] = sectors, ["spins"] = WheelState(c)["spins"].DeepClone() };
		}

		public static JsonNode spinWheel(Call c)
		{
			JsonObject p = c.Player();
			JsonObject wheel = WheelState(c);
			int spins = (int)wheel["spins"];
			if (spins <= 0)
			{
				throw new CallError(400, "no wheel spins left");
			}
			JsonArray sectors = (JsonArray)Game(c)["wheel"]["sectors"];
			int roll = Random.Shared.Next(sectors.Sum(s => (int)s["weight"]));
			int index = 0;
			while ((roll -= (int)sectors[index]["weight"]) >= 0)
			{
				index++;
			}
			string type = (string)sectors[index]["type"];
			int value = int.Parse((string)sectors[index]["value"]);
			spins--;
			if (type == "item")
			{
				p["user"]["inventory"] ??= new JsonArray();
				p["user"]["inventory"].AsArray().Add(value);
			}
			else if (type == "wheelSpins")
			{
				spins += value;
			}
			else
			{
				Give(p, type == "jackpot" ? "gold" : type, value);
			}
			wheel["spins"] = spins;
			return new JsonObject { ["winIndex"] = index, ["spins"] = spins, ["resources"] = ShowResources(p) };
		}

		private static JsonObject WheelState(Call c)
		{
			return (JsonObject)(c.Player()["wheel"] ??= new JsonObject { ["spins"] = Game(c)["wheel"]["spins"].DeepClone() });
		}
	}
}
