using System;
using SimpleJSON;
using UnityEngine;

namespace Login
{
	/// <summary>
	/// Asks for the player's data after login and hands each part of the answers to its parser.
	/// The parsers stay set, so they also take the answers that CharacterCreationRequests asks for;
	/// the office's and the training room's answers bring the resources and the player they changed.
	/// </summary>
	public static class UserDataRequests
	{
		private const string EVENT_LEVEL_UP = "levelUp";

		/// <summary>
		/// The purchases and uses of consumables, whose answers bring the resources and the storage.
		/// </summary>
		private static readonly RequestBehaviour.Requests[] STORAGE_REQUESTS = { RequestBehaviour.Requests.buffBuy,
			RequestBehaviour.Requests.cheatBuy, RequestBehaviour.Requests.energyBuy, RequestBehaviour.Requests.useBuff };

		/// <summary>
		/// The office's finishes, the tops' award and the claims of achievement, daily and admin
		/// bonuses, whose answers bring the resources.
		/// </summary>
		private static readonly RequestBehaviour.Requests[] RESOURCE_REQUESTS = { RequestBehaviour.Requests.workSpeedUp,
			RequestBehaviour.Requests.receiveWorkBonus, RequestBehaviour.Requests.topsReceiveReward, RequestBehaviour.Requests.receiveAchievementBonus,
			RequestBehaviour.Requests.receiveDailyBonus, RequestBehaviour.Requests.receiveAdminBonus };

		/// <summary>
		/// a_onLoaded, if any, runs when every answer is in. The bots come first: they are the
		/// friends that the inbox's help events name.
		/// </summary>
		public static void Load(Action a_onLoaded)
		{
			RequestBehaviour requests = SingletonBehaviour<RequestBehaviour>.instance;
			requests.SetHandler(RequestBehaviour.Requests.getBots, a => Singleton<User>.instance.ParseFriends(a["body"]));
			requests.SetHandler(RequestBehaviour.Requests.getCurrentUser, HandleCurrentUser);
			requests.SetHandler(RequestBehaviour.Requests.getSkillImprovements, a => Singleton<TrainingRoom>.instance.Parse(a["body"]));
			requests.SetHandler(RequestBehaviour.Requests.getABTests, a => Singleton<GameModel>.instance.abTests.ParseABTests(a["body"]));
			requests.SetHandler(RequestBehaviour.Requests.improveSkill, HandleUser);
			BaseShopOperations.SetAnswerHandlers(requests);
			// The tops start afresh with each login; their first use sets their handlers.
			Singleton<GarlaRo.Tops.Game.TGDataManager>.instance.Reset();
			requests.eventParser.SetListener(EVENT_LEVEL_UP, LevelUpEvents.Parse);
			foreach (RequestBehaviour.Requests resourceRequest in RESOURCE_REQUESTS)
			{
				requests.SetHandler(resourceRequest, a => Singleton<User>.instance.ParseResources(a["body"]));
			}
			foreach (RequestBehaviour.Requests storageRequest in STORAGE_REQUESTS)
			{
				requests.SetHandler(storageRequest, HandleStorage);
			}
			RequestCounter counter = new RequestCounter(false);
			counter.OnRequestsCompleted += () => SaveCalls.Call(a_onLoaded);
			counter.SendSeveral(new RequestFormat[]
			{
				new RequestFormat(RequestBehaviour.Requests.getBots, null),
				new RequestFormat(RequestBehaviour.Requests.getCurrentUser, null),
				new RequestFormat(RequestBehaviour.Requests.getSkillImprovements, null),
				new RequestFormat(RequestBehaviour.Requests.topsList, null),
				new RequestFormat(RequestBehaviour.Requests.getABTests, null)
			});
		}

		private static void HandleStorage(JSONNode a_answer)
		{
			Singleton<User>.instance.ParseResources(a_answer["body"]);
			Singleton<User>.instance.ParseStorage(a_answer["body"]);
		}

		private static void HandleUser(JSONNode a_answer)
		{
			Singleton<User>.instance.playerData.Parse(a_answer["body"]);
			Singleton<User>.instance.ParseResources(a_answer["body"]);
		}

		private static void HandleCurrentUser(JSONNode a_answer)
		{
			JSONNode body = a_answer["body"];
			User user = Singleton<User>.instance;
			user.playerData.Parse(body["user"]);
			user.ParseResources(body["user"]);
			user.ParseShopState(body["user"]);
			user.ParseStorage(body["user"]);
			Settings.Parse(body["settings"]);
			try
			{
				Singleton<Achievements>.instance.ParseAchievements(body["achievementsList"]);
			}
			catch (ArgumentException e)
			{
				// An unknown period stops the catalogue at that entry; the entries before it stay.
				Debug.LogException(e);
			}
			user.playerData.achievements.ParseExtraData(body);
			JSONNode dailyBonus = body["dailyBonus"];
			Singleton<DailyBonus>.instance.ParseDays(dailyBonus["rewards"]);
			Singleton<DailyBonus>.instance.Parse(dailyBonus, dailyBonus["ready"].AsBool);
			Singleton<Inbox>.instance.ParseEvents(body["inbox"].AsArray);
			user.dropItemsData.ParseHouseEvents(body["inbox"].AsArray);
			Office office = Singleton<Office>.instance;
			office.Init();
			office.ParseJobs(body["jobs"].AsArray);
			if (JsonUtils.HasKey(body, "work"))
			{
				office.ParseActiveWork(body["work"]);
			}
			Singleton<ItemCrossTypes>.instance.ParseServerData(body["itemCrossTypes"]);
			user.playerData.playerHouse.ParseRoomUnlockInfo(body["roomsUnlock"]);
			user.itemsTry.ParseTryedItems(body["tryedItems"]);
			user.itemsTry.ParseTrySets(body["trySets"]);
			user.actionEvents.Parse(body["promotions"]);
		}
	}
}
