/*
 * Tracks each achievement's level and progress, plus a queue of unclaimed reward levels per
 * achievement. Parse rebuilds the progress table. ParseExtraData queues a reward for every level
 * gained since the stored level, and bonus events queue one level each. RewardReceived pops the
 * lowest queued level, sends a receive request and raises OnRewardChange. Both Parse and
 * RewardReceived are skipped while a request from this object is pending.
 */
using System;
using System.Collections.Generic;

using SimpleJSON;

using UnityEngine;

public class AchievementsProgress
{
	public const int MAX_LEVEL = 4;
	
	struct Data
	{
		public int level;
		public int progress;
	}

	public event Action OnRewardChange;

	/// <summary>
	/// Maps an achievement id to its unclaimed levels, kept sorted and free of duplicates. An id is
	/// removed once its list empties, so HasReward and the count only reflect ids with something
	/// left to claim.
	/// </summary>
	private Dictionary<int, List<int>> _achievementsToGet;
	private Dictionary<int, Data> _allAchievementsProgress;
	private RequestCounter _reqCounter;

	public AchievementsProgress()
	{
		_achievementsToGet = new Dictionary<int, List<int>>();
		_allAchievementsProgress = new Dictionary<int, Data>();
		_reqCounter = new RequestCounter(false);
	}

	public int GetAchievementLevel(int a_id)
	{ 
		Data data;
		if (_allAchievementsProgress.TryGetValue(a_id, out data))
		{
			return data.level;
		}

		return 0;
	}
	
	public int GetAchievementProgress(int a_id)
	{
		// Unlike GetAchievementLevel, this throws KeyNotFoundException for an id that was never
		// parsed.
		return _allAchievementsProgress[a_id].progress;
	}

	public bool HasReward(int a_id)
	{
		return _achievementsToGet.ContainsKey(a_id);
	}

	public int GetActiveReward(int a_id)
	{
		// Returns the lowest unclaimed level, because AddReward sorts the list. It throws when
		// HasReward is false.
		return _achievementsToGet[a_id][0];
	}

	public void Parse(JSONNode a_json)
	{
		if (_reqCounter.inProgress)
			return;

		_allAchievementsProgress.Clear();
		JSONClass achievesJson = a_json.AsObject;
		foreach (KeyValuePair<string, JSONNode> idKey in achievesJson)
		{
			Data progress = new Data();
			// A value that is not an array is the bare level, which leaves progress at 0.
			if (JsonUtils.IsArray(idKey.Value)) {
				progress.level = idKey.Value[0].AsInt;
				progress.progress = idKey.Value[1].AsInt;
			} else {
				progress.level = idKey.Value.AsInt;
			}

			_allAchievementsProgress.Add(int.Parse(idKey.Key), progress);
		}
	}

	public void ParseExtraData(JSONNode a_json)
	{
		// Parse must fill the table first, otherwise this update is dropped rather than deferred.
		if(_allAchievementsProgress.Count == 0)
		{
			Debug.Log("[AchievementsProgress] achievements isn't initialized");
			return;
		}

		JSONNode achievesJson;
		if (!JsonUtils.TryGetValue(a_json, "achivements", out achievesJson))
			return;

		JSONClass achievesData = achievesJson.AsObject;
		foreach (KeyValuePair<string, JSONNode> idKey in achievesData)
		{
			int achId = int.Parse(idKey.Key);
			Data data;
			if (_allAchievementsProgress.TryGetValue(achId, out data))
			{
				int achieveNewLevel = idKey.Value["level"].AsInt;
				// Queues one reward per level gained: a stored level of 1 and a new level of 3
				// queue levels 2 and 3. An equal or lower new level queues nothing but still
				// overwrites the stored level.
				for (int i = data.level; i < achieveNewLevel; i++)
				{
					AddReward(achId, i + 1);
				}

				data.level = achieveNewLevel;
                data.progress = idKey.Value["progress"].AsInt;
                // Data is a struct, so the modified copy has to be written back.
                _allAchievementsProgress[achId] = data;
			}
			else
			{
				Debug.LogException(new Exception(
						"[AchievementsProgress] unknown achievement id: " + achId));
			}
		}
	}

	public void OnAchievementBonusEvent(JSONNode a_json)
	{
		Achievements.Data achieve = Singleton<Achievements>.instance.FindAchievement(
				(string)a_json["achieve"]);
		if (achieve == null) {
			return;
		}
		AddReward(achieve.id, a_json["level"].AsInt);
	}

	public bool RewardReceived(int a_id)
	{
		if (_reqCounter.inProgress) {
			return false;
		}
		if (!_achievementsToGet.ContainsKey(a_id)) {
			return false;
		}

		List<int> rewards = _achievementsToGet[a_id];
		rewards.RemoveAt(0);
		if (rewards.Count == 0) {
			_achievementsToGet.Remove(a_id);
		}

		OnRecieveAchievementBonus(Singleton<Achievements>.instance.FindAchievementById(a_id));

        SaveCalls.Call(OnRewardChange);
		return true;
	}

	private void OnRecieveAchievementBonus(Achievements.Data a_achievement)
	{
		_reqCounter.Send(RequestBehaviour.Requests.receiveAchievementBonus, a_achievement.name);
	}

	private void AddReward(int a_id, int a_level)
	{
		List<int> achieveLevels;
		if (!_achievementsToGet.TryGetValue(a_id, out achieveLevels))
		{
			achieveLevels = new List<int>();
			_achievementsToGet.Add(a_id, achieveLevels);
		}

		if (achieveLevels.Contains(a_level))
			return;

		achieveLevels.Add(a_level);
		achieveLevels.Sort();
		
		SaveCalls.Call(OnRewardChange);
	}

	public int GetAchivementsToGetCount()
	{
		return _achievementsToGet.Count;
	}
}
