/*
 * Builds the tops data from the server's tops list and opens the Tops scene. GoToTopScene sends
 * the topsList request, waits for the server and then teleports. The topsList handler registered
 * in the constructor rebuilds _allData from the reply's body array. Each entry becomes a challenge
 * category when its view field is "challenge" and a global category otherwise, and all of them
 * share the one category loader. The constructor also starts TGRewardEventManager, and Reset
 * clears the loader, the data and the reward manager together.
 */
using Social;
using System;
using UnityEngine;
using Scene.History;
using SimpleJSON;
using GarlaRo.Tops.Logic;

namespace GarlaRo.Tops.Game
{
	public class TGDataManager : Singleton<TGDataManager>, IDataContainer
	{
		TGCategoryLoader _catLoader;
		TLAllData		_allData;
		
		public TGDataManager()
		{
			_catLoader = new TGCategoryLoader();
			_allData = new TLAllData();
			
			// The handler is registered once, when the singleton is built, so every later topsList
			// reply goes to HandleTopsList.
			SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.topsList , HandleTopsList);
			TGRewardEventManager.Init();
		}
		
		public void Reset()
		{
			_catLoader.Reset();
			_allData.ResetAll();
			TGRewardEventManager.Reset();
		}

		public TLAllData allData
		{
			get { return _allData; }
		}
		
		public void GoToTopScene()
		{
			SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.topsList);
			ObjectsLoadingManager.WaitForServerRequest();
			Singleton<SceneTeleporter>.instance.GoByShortcut("Tops");
		}
		
		void HandleTopsList(JSONNode json)
		{
			// Old categories are dropped first, so a reply replaces the list rather than adding to
			// it, and an empty body leaves no categories.
			_allData.ResetAll();
			JSONArray jA = json["body"].AsArray;
			for(int i=0; i!=jA.Count; ++i)
			{
				JSONNode nodeCategory = jA[i];
				TLCategoryPair cp = ParseCategoryPair(nodeCategory, _catLoader);
				_allData.AddCategory(cp);
			}
		}
		
		static TLCategoryPair ParseCategoryPair(JSONNode json, TLBaseCategoryLoader catLoader)
		{
			string value = json["view"].Value;
			bool isChallenge = (value == "challenge");

			if (isChallenge)
			{
				return ParseChallengeCategoryPair(json, catLoader);
			}

			return ParseGlobalCategoryPair(json, catLoader);
		}

		static TLChallengeCategory ParseChallengeCategoryPair(JSONNode json, TLBaseCategoryLoader catLoader)
		{
			string name = json["name"].Value;
			string panelIcon = json["panel_icon"].Value;
			
			TLChallengeCategoryDesc currentDesc = ParseChallengeCatDescription (json);
			// The "previous" object is optional; without it the challenge gets a null previous
			// description.
			JSONClass previous = json ["previous"].AsObject;
			TLChallengeCategoryDesc previousDesc = null;
			if (previous != null)
			{
				previousDesc = ParseChallengeCatDescription(previous);
			}

			var category = new TLChallengeCategory(name, catLoader, panelIcon, currentDesc, previousDesc);
			return category;
		}

		static TLGlobalCategory ParseGlobalCategoryPair(JSONNode json, TLBaseCategoryLoader catLoader)
		{
			string name = json["name"].Value;
			string panelIcon = json["panel_icon"].Value;
			// This is read at parse time, so each global category records whether the network was
			// real when the list arrived.
			bool hasRealTops = Singleton<SNManager>.instance.network.isRealNetwork;
			var category = new TLGlobalCategory(name, catLoader, panelIcon, ParseCatDescription(json), hasRealTops);
			return category;
		}

		
		static TLChallengeCategoryDesc ParseChallengeCatDescription(JSONNode json)
		{
			TLCategoryDesc catDesc = ParseCatDescription(json);

			int mainAward = json["rewards_main" ]["gold"].AsInt;
			int totalAward = json["rewards_total"].AsInt;
			int poolAward = json["prize_pool"]["gold"].AsInt;
			var awardDesc = new TLCategoryAwardDesc(mainAward, totalAward, poolAward);

			int timeRemain = json["time_remain"].AsInt;

			var desc = new TLChallengeCategoryDesc(catDesc, awardDesc, timeRemain);
			return desc;
		}
		
		public static TLCategoryDesc ParseCatDescription(JSONNode json)
		{
			// Returns null for null input, and TGRewardEvent.OnGetTopInfo relies on that to skip
			// its window. Missing text fields default to empty strings.
			if (json == null)
			{
				return null;
			}

			string title = JsonUtils.GetValue(json, "title", string.Empty);
			string description = JsonUtils.GetValue(json, "description", string.Empty);
			// HTML line breaks become newlines, for example "Top<br/>players" becomes
			// "Top\nplayers".
			if (description.IndexOf("<br/>") >= 0)
			{
				description = description.Replace("<br/>", "\n");	
			}
			string icon = JsonUtils.GetValue(json, "icon", string.Empty);
			string ratingIcon = JsonUtils.GetValue(json, "rating_icon", string.Empty);
			var desc = new TLCategoryDesc(title, description, icon, ratingIcon);
			return desc;
		}
	}
}
