/*
 * Adjusts canned tutorial server responses for the current player. The string Preprocess fills in
 * the user id placeholder and localized tutor phrases; the JSON Preprocess patches the startShow
 * body so the player's own opponent entry carries real profile data; GetAllAppearanceIDs collects
 * item ids from every appearance array in raw text.
 */
using SimpleJSON;
using System.Text;
using System.Collections.Generic;

namespace tutorial
{
	public static class ResponsePreprocessor
	{
		private const string USER_ID = "<USER_ID>";
		private const string EXCLUDE_TUTOR_KEY_PREFIX = "ET_TUTOR_PHRASE";
		private const string REQUEST_START_SHOW = "startShow";

		/// <summary>
		/// Parse appearance ids from /startShow response.
		/// </summary>
		/// <returns>The all appearance IDs.</returns>
		public static HashSet<int> GetAllAppearanceIDs(string jsonText)
		{
			HashSet<int> resultIDs = new HashSet<int>();

			var appearanceIndex = -1;
			// Plain text search: each occurrence of "appearance" is followed to the next '[' and
			// ']' and that slice is parsed, so "appearance":[3,7] adds 3 and 7; duplicates
			// collapse in the set.
			while (true) {
				
				//Looking for next appearance field
				appearanceIndex = jsonText.IndexOf("appearance", appearanceIndex + 1);
				if (appearanceIndex < 0) {
					break;
				}

				//Extracting json array in appearance
				int indexOfOpenBracket = jsonText.IndexOf ('[', appearanceIndex);
				int indexOfCloseBracket = jsonText.IndexOf (']', indexOfOpenBracket);
				string oneAppearanceText = jsonText.Substring (indexOfOpenBracket, indexOfCloseBracket - indexOfOpenBracket + 1);

				//Parsing and adding items
				JSONArray items = JSON.Parse (oneAppearanceText).AsArray;
				foreach (JSONNode item in items) {
					resultIDs.Add (item.AsInt);
				}
			}

			return resultIDs;
		}
		
		public static string Preprocess(string a_jsonText)
		{
			StringBuilder builder = new StringBuilder(a_jsonText);
			builder.Replace(USER_ID, Singleton<User>.instance.playerData.id);

			//Replacing tutor phrase keys
			IDictionary<string, string> tutorPhrases = Singleton<FCLocalization>.instance.GetTutorPhrases();
			foreach (KeyValuePair<string, string> pair in tutorPhrases) {
				// Keys that start with the exclude prefix are skipped.
				if (pair.Key.IndexOf(EXCLUDE_TUTOR_KEY_PREFIX) == 0) {
					continue;
				}

				// Keys are matched with their quotes, so only a whole JSON string equal to the key
				// is replaced, e.g. "KEY" becomes "Text" while "KEY_2" stays.
				string key = '\"' + pair.Key + '\"';
				string val = '\"' + pair.Value + '\"';
				builder.Replace(key, val);
			}

			return builder.ToString();
		}

		public static void Preprocess(string name, JSONNode oneRequestData)
		{
			// Only startShow bodies are changed; other request names pass unchanged.
			switch (name) {
				case REQUEST_START_SHOW:
				{
					modifyStartShow(oneRequestData);
				}
				break;
			}
		}

		private static void modifyStartShow(JSONNode json)
		{
			//Searching for current user
			JSONNode opponents = json["opponents"];
			// Stops at the first opponent whose id equals the player's id; if none matches, the
			// body is left as is.
			for (int i = 0; i < opponents.Count; i++) {
				string currentID = (string)opponents[i]["id"];
				if (currentID == Singleton<User>.instance.playerData.id) {
					
					JSONNode user = opponents[i];

					//Replacing data
					user["system_id"] = Singleton<User>.instance.playerData.systemId.ToString();
					user["social_name"] = Singleton<User>.instance.playerData.name;
					user["image_url"] = Singleton<User>.instance.playerData.photoUrl;
					user["level"] = Singleton<User>.instance.playerData.level.ToString();
					// true is written as "m", false as "f".
					if (Singleton<User>.instance.playerData.sex) {
						user["sex"] = "m";
					}
					else {
						user["sex"] = "f";
					}

					//Makes items json array
					string itemsIdsText = JsonUtils.MakeJsonArray<int>(Singleton<User>.instance.playerData.equipedItemsIds, false);
					user["appearance"] = JSON.Parse(itemsIdsText);

					//Makes skill json array
					int[] skills = new int[3] {
						Singleton<User>.instance.playerData.basicK,
						Singleton<User>.instance.playerData.basicI,
						Singleton<User>.instance.playerData.basicC
					};
					// Skills go in the order basicK, basicI, basicC.
					string skillsText = JsonUtils.MakeJsonArray<int>(skills, true);
					user["skills"] = JSON.Parse(skillsText);
					
					//Makes inventory json array
					string inventoryText = JsonUtils.MakeJsonArray<int>(Singleton<User>.instance.playerData.inventoryItemsIds, true);
					user["inventory"] = JSON.Parse(inventoryText);
					
					break;
				}
			}
		}
	}
}
