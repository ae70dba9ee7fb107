// Stand-in for the game's content server: the list of bundles and the bundles themselves, made from
// the seed's "content" (locales, sprite collections; decor events in Promotions.cs), the same for
// every player; changeLanguage keeps the language the player picks. What a bundle holds is blank
// placeholder art: a collection holds its sprite names as squares on one blank texture; a locale
// bundle names the locale's text files that ship with the game.
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		private const int SPRITE_HALF_SIZE = 32;

		/// <summary>Stores each bundle under bundles/name for the game to fetch, and lists them with
		/// category, size and the first session's need.</summary>
		public static JsonNode sysMetaInfoMobile(Call c)
		{
			JsonObject content = (JsonObject)c.server.seed["content"];
			JsonObject meta = new JsonObject();
			JsonObject collectionInfo = new JsonObject();
			foreach (KeyValuePair<string, JsonNode> coll in (JsonObject)content["collections"])
			{
				collectionInfo[coll.Key] = coll.Value["sprites"].DeepClone();
				JsonObject m = Bundle(c, meta, coll.Key, "Tk2dColl", Collection(coll.Key, coll.Value["sprites"].AsArray()));
				m["firstSession"] = coll.Value["firstSession"]?.DeepClone() ?? false;
				if (coll.Value["sex"] != null)
				{
					m["sex"] = coll.Value["sex"].DeepClone();
				}
			}
			Bundle(c, meta, "TK2DCollectionInfo", "Common", collectionInfo.ToJsonString());
			JsonArray locales = new JsonArray();
			foreach (KeyValuePair<string, JsonNode> locale in (JsonObject)content["locales"])
			{
				locales.Add(new JsonObject { ["id"] = locale.Key, ["language"] = locale.Value.DeepClone() });
				string path = "Locale/" + locale.Key + "/";
				Bundle(c, meta, "fbFC" + locale.Key + "LocaleData", "Common", Prefab("LocaleAssetsContainer", new JsonObject
				{
					["language"] = locale.Value.DeepClone(),
					["main"] = path + "main",
					["tutorial"] = path + "tutor",
					["tutorialIcons"] = path + "tutorIcon",
					["hints"] = path + "hint",
					["social"] = path + "social"
				}));
			}
			Bundle(c, meta, "LocalizationConfig", "Common", Prefab("LocaleConfigContainer", new JsonObject { ["locales"] = locales }));
			Bundle(c, meta, "LocalizationIcons", "Common", Prefab("LocaleIconsContainer", new JsonObject { ["icons"] = new JsonArray() }));
			EventBundles(c);
			return meta;
		}

		/// <summary>The player's language, which the login answers from then on.</summary>
		public static JsonNode changeLanguage(Call c)
		{
			string language = (string)c.data?["language"];
			if (!((JsonObject)c.server.seed["content"]["locales"]).ContainsKey(language ?? string.Empty))
			{
				throw new CallError(400, "unknown language " + language);
			}
			c.Player()["language"] = language;
			return null;
		}

		/// <summary>Stores a bundle holding one asset of its own name, and lists it.</summary>
		private static JsonObject Bundle(Call c, JsonObject meta, string name, string category, JsonNode asset)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(new JsonObject { [name] = asset }.ToJsonString());
			c.server.files["bundles/" + name] = bytes;
			JsonObject m = new JsonObject { ["category"] = category, ["size"] = bytes.Length };
			meta[name] = m;
			return m;
		}

		private static JsonObject Prefab(string component, JsonObject fields)
		{
			return new JsonObject { [component] = fields };
		}

		private static JsonObject Collection(string name, JsonArray sprites)
		{
			int h = SPRITE_HALF_SIZE;
			JsonArray definitions = new JsonArray();
			foreach (JsonNode sprite in sprites)
			{
				definitions.Add(new JsonObject
				{
					["name"] = sprite.DeepClone(),
					["positions"] = new JsonArray(Point(-h, -h), Point(h, -h), Point(-h, h), Point(h, h)),
					["uvs"] = new JsonArray(Point(0, 0), Point(1, 0), Point(0, 1), Point(1, 1))
				});
			}
			return Prefab("tk2dSpriteCollectionData", new JsonObject
			{
				["spriteCollectionName"] = name,
				["spriteDefinitions"] = definitions,
				["textures"] = new JsonArray(name + "/atlas0")
			});
		}

		private static JsonObject Point(int x, int y)
		{
			return new JsonObject { ["x"] = x, ["y"] = y };
		}
	}
}
