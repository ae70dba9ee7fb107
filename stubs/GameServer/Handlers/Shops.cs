// Stand-in for the game's server: the clothes shops and the beauty salon. The items' shops, sexes,
// sets, levels, prices and unlock prices come from the game's catalogue (shop.xml, beside the seed);
// the shops' opening levels and prices from the seed's settings. The player's user keeps
// "inventory", "appearance", "shops" (bought) and "unlocked" (items opened before their level); the
// player keeps "tryedItems" and "trySets". A shop's answer is {user, tryedItems}.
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
		private static Dictionary<int, XmlElement> sWearables;

		/// <summary>Takes the ids (an array) as the items tried on.</summary>
		public static JsonNode itemsTry(Call c)
		{
			JsonObject p = c.Player();
			p["tryedItems"] = Tried(c.data.AsArray().Select(i => WearableOf((int)i).id));
			return ShopAnswer(p);
		}

		public static JsonNode clearTriedItems(Call c)
		{
			c.Player()["tryedItems"] = Tried(new int[0]);
			return null;
		}

		/// <summary>Buys the items of "buy" (each open to the player and not owned) for their gold and
		/// silver, then dresses the player in "wear" (items owned or bought here); the bought ones are
		/// no more tried. A refused request changes nothing.</summary>
		public static JsonNode itemsBuy(Call c)
		{
			JsonObject p = c.Player();
			JsonObject user = (JsonObject)p["user"];
			List<(int id, XmlElement xml)> buy = c.data["buy"].AsArray().Select(i => WearableOf((int)i)).ToList();
			int gold = 0, silver = 0;
			foreach ((int id, XmlElement xml) in buy)
			{
				if (OwnsItem(user, id) || !ShopOpen(c, user, IntAttr(xml, "shop")) || IntAttr(xml, "level") > (int)user["level"] && !IdList(user, "unlocked").Contains(id))
				{
					throw new CallError(400, "item not for sale: " + id);
				}
				gold += IntAttr(xml, "gold");
				silver += IntAttr(xml, "silver");
			}
			int[] wear = c.data["wear"].AsArray().Select(i => (int)i).ToArray();
			if (wear.Any(i => !OwnsItem(user, i) && !buy.Any(b => b.id == i)))
			{
				throw new CallError(400, "not owned: " + string.Join(",", wear));
			}
			PayFor(user, gold, silver);
			user["inventory"] = new JsonArray(IdList(user, "inventory").Concat(buy.Select(b => b.id)).Distinct().Select(i => (JsonNode)i).ToArray());
			user["appearance"] = new JsonArray(wear.Select(i => (JsonNode)i).ToArray());
			p["tryedItems"] = Tried(IdList(p["tryedItems"], "items").Except(buy.Select(b => b.id)));
			return ShopAnswer(p);
		}

		/// <summary>Opens an item above the player's level for its unlock price in gold.</summary>
		public static JsonNode itemUnlock(Call c)
		{
			JsonObject p = c.Player();
			JsonObject user = (JsonObject)p["user"];
			(int id, XmlElement xml) = WearableOf((int)c.data);
			if (IntAttr(xml, "level") <= (int)user["level"] || IdList(user, "unlocked").Contains(id))
			{
				throw new CallError(400, "item not locked: " + id);
			}
			PayFor(user, IntAttr(xml, "unlock"), 0);
			user["unlocked"] = new JsonArray(IdList(user, "unlocked").Append(id).Select(i => (JsonNode)i).ToArray());
			return ShopAnswer(p);
		}

		/// <summary>Buys a shop that the player's level does not open yet, for its gold price.</summary>
		public static JsonNode shopBuy(Call c)
		{
			JsonObject p = c.Player();
			JsonObject user = (JsonObject)p["user"];
			int id = (int)c.data;
			JsonArray shops = (JsonArray)Game(c)["settings"]["shops"];
			if (id < 0 || id >= shops.Count || ShopOpen(c, user, id))
			{
				throw new CallError(400, "shop not for sale: " + id);
			}
			PayFor(user, (int)shops[id]["price"], 0);
			user["shops"] = new JsonArray(IdList(user, "shops").Append(id).Select(i => (JsonNode)i).ToArray());
			return ShopAnswer(p);
		}

		/// <summary>Each show-room set of the player's sex tried on as a whole, by set id.</summary>
		public static JsonNode setsTry(Call c)
		{
			JsonObject p = c.Player();
			string sex = (string)p["user"]["sex"] == "m" ? "m" : "";
			JsonObject sets = new JsonObject();
			foreach (var set in Wearables().Values.Where(x => x.Name == "cloth" && x.GetAttribute("visible") != "0" && IntAttr(x, "set") != 0 && (x.GetAttribute("sex") == "m" ? "m" : "") == sex)
				.GroupBy(x => IntAttr(x, "set")))
			{
				sets[set.Key.ToString()] = Tried(set.Select(x => IntAttr(x, "id")));
			}
			p["trySets"] = sets;
			return sets.DeepClone();
		}

		/// <summary>Items tried on as the game reads them: the ids the catalogue has, and how many of them have each
		/// colour and each style.</summary>
		private static JsonObject Tried(IEnumerable<int> ids)
		{
			int[] list = ids.Distinct().Where(Wearables().ContainsKey).ToArray();
			JsonObject Count(string attr) => new JsonObject(list.SelectMany(i => Wearables()[i].GetAttribute(attr).Split(',', StringSplitOptions.RemoveEmptyEntries))
				.GroupBy(v => v).Select(g => KeyValuePair.Create(g.Key, (JsonNode)g.Count())));
			return new JsonObject { ["items"] = new JsonArray(list.Select(i => (JsonNode)i).ToArray()), ["colors"] = Count("colors"), ["styles"] = Count("styles") };
		}

		private static JsonObject ShopAnswer(JsonObject p)
		{
			JsonObject user = (JsonObject)p["user"].DeepClone();
			user["id"] = p["user_id"].DeepClone();
			return new JsonObject { ["user"] = user, ["tryedItems"] = p["tryedItems"]?.DeepClone() ?? Tried(new int[0]) };
		}

		private static bool ShopOpen(Call c, JsonObject user, int shop)
		{
			JsonArray shops = (JsonArray)Game(c)["settings"]["shops"];
			return IdList(user, "shops").Contains(shop) || shop < shops.Count && (int)user["level"] >= (int)shops[shop]["level"];
		}

		private static bool OwnsItem(JsonObject user, int id)
		{
			return IdList(user, "inventory").Contains(id) || IdList(user, "appearance").Contains(id);
		}

		private static void PayFor(JsonObject user, int gold, int silver)
		{
			if ((int)user["moneyReal"] < gold || (int)user["moneyGame"] < silver)
			{
				throw new CallError(400, "not enough money");
			}
			user["moneyReal"] = (int)user["moneyReal"] - gold;
			user["moneyGame"] = (int)user["moneyGame"] - silver;
		}

		private static int[] IdList(JsonNode o, string key)
		{
			return o?[key]?.AsArray().Select(i => (int)i).ToArray() ?? new int[0];
		}

		private static int IntAttr(XmlElement xml, string name)
		{
			return int.Parse("0" + xml.GetAttribute(name));
		}

		/// <summary>The catalogue's cloth or body part of the id; a request for another is refused.</summary>
		private static (int id, XmlElement xml) WearableOf(int id)
		{
			return Wearables().TryGetValue(id, out XmlElement xml) ? (id, xml) : throw new CallError(400, "no item " + id);
		}

		private static Dictionary<int, XmlElement> Wearables()
		{
			if (sWearables == null)
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(Path.Combine(AppContext.BaseDirectory, "shop.xml"));
				sWearables = doc.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "cloth" || e.Name == "organ").ToDictionary(e => int.Parse(e.GetAttribute("id")));
			}
			return sWearables;
		}
	}
}
