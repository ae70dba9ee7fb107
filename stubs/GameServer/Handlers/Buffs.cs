// Stand-in for the game's server: the consumables. Types, levels, prices, stats and durations come
// from the game's catalogue (shop.xml, beside the seed). The player's user keeps "storage" (count
// by item id), "buffs" (the working ones: id, ammo, endIn seconds) and "energy" up to "maxEnergy".
// Each answer is the user's resources and consumables as the game reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml;

namespace GameServer
{
	public static partial class Handlers
	{
		private const int SECONDS_PER_HOUR = 3600;
		private const int ENERGY_STAT = 3;

		private static Dictionary<int, XmlElement> sConsumables;

		public static JsonNode buffBuy(Call c)
		{
			return BuyConsumable(c, "buffs");
		}

		public static JsonNode cheatBuy(Call c)
		{
			return BuyConsumable(c, "super_actions");
		}

		public static JsonNode energyBuy(Call c)
		{
			return BuyConsumable(c, "energetics");
		}

		/// <summary>Uses count of an owned buff or energetic. Its energy stat is added (an energetic's
		/// only while the energy is not full, and up to the maximum); a buff works for its duration,
		/// stacked on a working one of its kind, whose time starts again.</summary>
		public static JsonNode useBuff(Call c)
		{
			JsonObject user = (JsonObject)c.Player()["user"];
			int id = (int)c.data["id"];
			int count = (int?)c.data["count"] ?? 1;
			XmlElement item = ConsumableOf(id);
			string type = item?.GetAttribute("type");
			if (type != "buffs" && type != "energetics")
			{
				throw new CallError(400, "not usable: " + id);
			}
			JsonObject storage = (JsonObject)user["storage"];
			int owned = (int?)storage[id.ToString()] ?? 0;
			if (owned < count)
			{
				throw new CallError(400, "not in storage: " + id);
			}
			int energy = (int)user["energy"];
			int maxEnergy = (int)user["maxEnergy"];
			int newEnergy = energy + Stat(item, ENERGY_STAT) * count;
			if (newEnergy < 0 || type == "energetics" && energy >= maxEnergy)
			{
				throw new CallError(400, "energy does not allow " + id);
			}
			storage[id.ToString()] = owned - count;
			user["energy"] = Math.Min(newEnergy, Math.Max(energy, maxEnergy));
			if (type == "buffs")
			{
				int seconds = int.Parse("0" + item.GetAttribute("duration")) * SECONDS_PER_HOUR;
				JsonArray buffs = (JsonArray)user["buffs"];
				JsonNode buff = WorkingBuffs(user).FirstOrDefault(b => (int)b["id"] == id);
				int ammo = buff == null ? count : (int)buff["ammo"] + count;
				buffs.Remove(buffs.FirstOrDefault(b => (int)b["id"] == id));
				buffs.Add(new JsonObject { ["id"] = id, ["ammo"] = ammo, ["endIn"] = seconds, ["endInAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + seconds });
			}
			return ConsumablesAnswer(user);
		}

		/// <summary>The buffs whose time is not up, with the seconds left.</summary>
		private static JsonArray WorkingBuffs(JsonObject user)
		{
			return new JsonArray((user["buffs"]?.AsArray() ?? new JsonArray()).Select(b => (JsonNode)WithTimeLeft((JsonObject)b, "endIn")).Where(b => (long)b["endIn"] > 0).ToArray());
		}

		/// <summary>Buys one of a visible item of the type, up to the player's level, for its gold and
		/// silver price.</summary>
		private static JsonNode BuyConsumable(Call c, string type)
		{
			JsonObject user = (JsonObject)c.Player()["user"];
			int id = (int)c.data;
			XmlElement item = ConsumableOf(id);
			if (item == null || item.GetAttribute("type") != type || item.GetAttribute("visible") == "0")
			{
				throw new CallError(400, "no " + type + " item " + id);
			}
			if (int.Parse("0" + item.GetAttribute("level")) > (int)user["level"])
			{
				throw new CallError(400, "level too low for " + id);
			}
			int gold = int.Parse("0" + item.GetAttribute("gold"));
			int silver = int.Parse("0" + item.GetAttribute("silver"));
			if ((int)user["moneyReal"] < gold || (int)user["moneyGame"] < silver)
			{
				throw new CallError(400, "not enough money for " + id);
			}
			user["moneyReal"] = (int)user["moneyReal"] - gold;
			user["moneyGame"] = (int)user["moneyGame"] - silver;
			JsonObject storage = (JsonObject)user["storage"];
			storage[id.ToString()] = ((int?)storage[id.ToString()] ?? 0) + 1;
			return ConsumablesAnswer(user);
		}

		private static JsonObject ConsumablesAnswer(JsonObject user)
		{
			JsonObject answer = new JsonObject { ["buffs"] = WorkingBuffs(user) };
			foreach (string key in new[] { "moneyReal", "moneyGame", "tickets", "exp", "energy", "maxEnergy", "storage" })
			{
				answer[key] = user[key]?.DeepClone() ?? 0;
			}
			return answer;
		}

		/// <summary>The stat of the index from the item's stats ("k,i,c,energy,…"); 0 when missing.</summary>
		private static int Stat(XmlElement item, int index)
		{
			string[] stats = item.GetAttribute("stats").Split(',');
			return index < stats.Length && int.TryParse(stats[index], out int value) ? value : 0;
		}

		/// <summary>The catalogue's consumable of the id, or null.</summary>
		private static XmlElement ConsumableOf(int id)
		{
			if (sConsumables == null)
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(Path.Combine(AppContext.BaseDirectory, "shop.xml"));
				sConsumables = doc.DocumentElement.GetElementsByTagName("consumable").Cast<XmlElement>().ToDictionary(e => int.Parse(e.GetAttribute("id")));
			}
			return sConsumables.GetValueOrDefault(id);
		}
	}
}
