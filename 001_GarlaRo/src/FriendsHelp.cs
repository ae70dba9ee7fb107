/*
 * Tracks help between the player and friends: which friend the player is helping with which skill,
 * help received from friends, reminders already sent, and skill help requested locally but not yet
 * confirmed by the server. ParseEvents reads server event JSON; confirmed friend or bot help
 * clears the matching prediction and is recorded in the helping events, while received help is
 * stored by social id and raises OnChange through SaveCalls. CanHelp combines the per-skill and
 * per-friend checks. Reset empties the local collections and resets the helping events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendsHelp : IDataContainer, IInboxData 
{
	public const int				HELP_COUNT					= 4;

	/// <summary>
	/// Energy uses the index just past the HELP_COUNT slots, here 4; it is never predicted or
	/// blocked by an existing event.
	/// </summary>
	public const int				ENERGY_INDEX 				= HELP_COUNT;

	private Dictionary<string, SHelpFromFriend>	mHelpFromFriends;

	private HashSet<int>			mRemindedFriends;

	/// <summary>
	/// A list, not a set: a skill added twice needs two confirmations before it is unblocked, since
	/// each Remove drops one occurrence.
	/// </summary>
	private List<int>				mPredictedHelpFromFriends;
	
	#region events
	
	public event Action		OnChange;
	
	#endregion

	private UserHelpingEvents		mUserHelpingEvents;

	public FriendsHelp()
	{
		mRemindedFriends		= new HashSet<int>();
		mHelpFromFriends		= new Dictionary<string, SHelpFromFriend>();
		mPredictedHelpFromFriends = new List<int>();
		mUserHelpingEvents		= new UserHelpingEvents();
	}

	/// <summary>
	/// Returns the first friend, in list order, with no positive help skill recorded, or null when
	/// every friend has one or the list is empty.
	/// </summary>
	public Player FindFriendForHelp()
	{
		var friends = User.instance.friends;
		for (int i = 0; i < friends.Count; i++)
		{
			if (mUserHelpingEvents.GetHelpSkillForFriend(friends[i].systemId) > 0) continue;
			return friends[i];
		}
		return null;
	}

	public bool CanRemind(int friendID)
	{
		return !mRemindedFriends.Contains(friendID);
	}

	public void OnRemindToFriend(int friendID)
	{
		mRemindedFriends.Add(friendID);
	}

	public bool CanHelp(int friendID, int skill)
	{
		return CanHelpWithSkill(skill) && CanHelpToFriend(friendID);
	}

	public bool CanHelpToFriend(int friendID)
	{
		return mUserHelpingEvents.GetHelpSkillForFriend(friendID) == 0;
	}
	
	public bool CanHelpWithSkill(int skill)
	{
		if(skill == ENERGY_INDEX)
			return true;
		// A predicted skill stays blocked until its server event arrives.
		if(CheckPredictedHelp(skill))
			return false;
		return !mUserHelpingEvents.HasEventForSkill(skill);
	}

	public int GetHelpSkill(int friendID)
	{
		return mUserHelpingEvents.GetHelpSkillForFriend(friendID);
	}

	public void AddPredictedHelp(int skillID)
	{
		if(skillID == ENERGY_INDEX)
			return;
		mPredictedHelpFromFriends.Add(skillID);
	}

	private bool CheckPredictedHelp(int skillID)
	{
		return mPredictedHelpFromFriends.Contains(skillID);
	}

	private void RemovePredictedHelp(int skillID)
	{
		mPredictedHelpFromFriends.Remove(skillID);
	}

	public void ParseEvents(SimpleJSON.JSONArray json)
	{
		foreach (SimpleJSON.JSONNode eventJson in json)
		{
			string eventClass = eventJson["class"];
			switch(eventClass)
			{
			case "BotUp":
			case "UpReceive":
			case "FriendUp":
				ParseEvent(eventClass, eventJson["data"]);
				break;
			}
		}
	}

	private void ParseEvent(string eventClass, SimpleJSON.JSONNode dataJson)
	{
		switch(eventClass)
		{
		case "BotUp":
		case "FriendUp":
			// Only in-progress events are recorded; any other state is logged and dropped.
			if(dataJson["state"].Value == "in_progress")
			{
				int friendSystemID = dataJson["system_id"].AsInt;
				// The prediction is cleared here because the recorded event now blocks the skill
				// instead.
				RemovePredictedHelp(dataJson["skill_id"].AsInt);
				mUserHelpingEvents.AddHelpEvent(friendSystemID, dataJson["skill_id"].AsInt, dataJson["endIn"].AsInt);
			}
			else
			{
				Debug.LogException(new Exception("FriendUp event is not in progress: "+dataJson.ToString()));
			}
			break;
		case "UpReceive":
			var hff = new SHelpFromFriend(dataJson["source_id"], dataJson["bonus_type"].AsInt);
			// A second help from the same social id is ignored, and help from someone not in the
			// user's friends is only logged, so OnChange fires only on a real addition.
			if(!mHelpFromFriends.ContainsKey (hff.friendSocialID))
			{
				if(User.instance.GetFriendBySocialID(hff.friendSocialID) != null)
				{
					mHelpFromFriends.Add(hff.friendSocialID, hff);
					SaveCalls.Call(OnChange);
				}
				else
				{
					Debug.LogWarning(new Exception("[FriendsHelp][UpReceive] friend not found. Social id: "+hff.friendSocialID));
				}
			}
			break;
		}
	} // ParseEvent

	public void RemoveHelpedFriend (string friendSocialID)
	{
		var removed = mHelpFromFriends.Remove(friendSocialID);

		if(!removed)
			Debug.LogWarning(new Exception("[FriendsHelp] help from friend not found: " + friendSocialID));

		// Fires even when nothing was removed.
		SaveCalls.Call(OnChange);
	}

	public IEnumerable<SHelpFromFriend> AllHelpedFriends()
	{
		// Lazy iteration: removing entries while enumerating makes the dictionary enumerator
		// throw.
		foreach(KeyValuePair<string, SHelpFromFriend> pair in mHelpFromFriends)
		{
			yield return pair.Value;
		}
	}

	public void Reset()
	{
		mHelpFromFriends.Clear();
		mUserHelpingEvents.Reset();
		mRemindedFriends.Clear();
		mPredictedHelpFromFriends.Clear();
	}

	public struct SHelpFromFriend
	{
		public readonly string friendSocialID;
		public readonly int skillID;

		public SHelpFromFriend(string friendSocialID, int skillID)
		{
			this.friendSocialID = friendSocialID;
			this.skillID = skillID;
		}
	} // SHelpFromFriend

	#region IInboxData
	
	public int GetItemsCount()
	{
		return mHelpFromFriends.Count;
	}
	
	#endregion
}
