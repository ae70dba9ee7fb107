using System;
using System.Collections.Generic;
using SimpleJSON;
using Show.Network;

namespace ShowLogic
{
	/// <summary>
	/// The TV show the player takes part in: its type, the opponents to choose from, the chosen
	/// opponent, and the result and reward that startShow answers.
	/// </summary>
	public class TVShow : Singleton<TVShow>
	{
		/// <summary>
		/// After a watched ad the reward is this many times the show's.
		/// </summary>
		public const int AD_MULTIPLIER = 2;

		private int mShowType = 1;
		private int mSilverReward;

		public TVShowTargets targets { get; private set; }
		public Player target { get; private set; }
		public bool isWin { get; private set; }
		public int expReward { get; private set; }
		public bool isPaused { get; private set; }

		public TVShow()
		{
			targets = new TVShowTargets();
		}

		/// <summary>
		/// The skill the show is judged on: 1, 2 or 3.
		/// </summary>
		public int GetShowType()
		{
			return mShowType;
		}

		public void SetShowType(int a_type)
		{
			mShowType = a_type;
		}

		public void SetPause(bool a_pause)
		{
			isPaused = a_pause;
		}

		public int GetExpReward(bool a_withAd)
		{
			return a_withAd ? expReward * AD_MULTIPLIER : expReward;
		}

		public int GetSilverReward(bool a_withAd)
		{
			return a_withAd ? mSilverReward * AD_MULTIPLIER : mSilverReward;
		}

		/// <summary>
		/// Sends startShow against the opponent; a_onResult runs once the answer is taken in.
		/// </summary>
		public void StartShow(Player a_target, Action a_onResult)
		{
			RequestBehaviour requests = SingletonBehaviour<RequestBehaviour>.instance;
			requests.SetHandler(RequestBehaviour.Requests.startShow, a_answer =>
			{
				ParseResult(a_answer["body"]);
				SaveCalls.Call(a_onResult);
			});
			requests.Send(RequestBehaviour.Requests.startShow, null, "targetId", a_target.id, "showType", mShowType);
		}

		/// <summary>
		/// Claims a won show's reward, doubled after a watched ad.
		/// </summary>
		public void SendReceiveShowBonus(bool a_withAd)
		{
			RequestBehaviour requests = SingletonBehaviour<RequestBehaviour>.instance;
			requests.SetHandler(RequestBehaviour.Requests.receiveShowBonus, a_answer => Singleton<User>.instance.ParseResources(a_answer["body"]));
			requests.Send(RequestBehaviour.Requests.receiveShowBonus, null, "ad", a_withAd);
		}

		/// <summary>
		/// The answer names both players in "opponents"; the one who is not the user is the
		/// opponent. A won show drops the items of "dropItems".
		/// </summary>
		private void ParseResult(JSONNode a_body)
		{
			User user = Singleton<User>.instance;
			isWin = a_body["win"].AsBool;
			expReward = a_body["expReward"].AsInt;
			mSilverReward = a_body["silverReward"].AsInt;
			JSONNode opponents = a_body["opponents"];
			for (int i = 0; i < opponents.Count; i++)
			{
				if ((string)opponents[i]["id"] != user.playerData.id)
				{
					target = new Player();
					target.Parse(opponents[i]);
				}
			}
			user.ParseResources(a_body["resources"]);
			user.dropItemsData.ParseShowItems(a_body["dropItems"].AsArray);
		}
	}

	/// <summary>
	/// The opponents to choose from: the public ones, in the order the server sent them, and the
	/// user's friends of the other sex.
	/// </summary>
	public class TVShowTargets
	{
		private List<TVShowTarget> mPublic = new List<TVShowTarget>();
		private List<TVShowTarget> mFriends = new List<TVShowTarget>();

		public int GetTargetsCount(bool a_friends)
		{
			return (a_friends ? mFriends : mPublic).Count;
		}

		/// <summary>
		/// Null past the last one.
		/// </summary>
		public TVShowTarget GetTarget(int a_index, bool a_friends)
		{
			List<TVShowTarget> list = a_friends ? mFriends : mPublic;
			return a_index < list.Count ? list[a_index] : null;
		}

		/// <summary>
		/// Adds the players of the array, each with its "stars".
		/// </summary>
		public void AddPublic(JSONNode a_targets)
		{
			for (int i = 0; i < a_targets.Count; i++)
			{
				Player player = new Player();
				player.Parse(a_targets[i]);
				mPublic.Add(new TVShowTarget(player, a_targets[i]["stars"].AsInt));
			}
		}

		/// <summary>
		/// Their stars are not known until SetFriendsStars.
		/// </summary>
		public void SetFriends(IEnumerable<Player> a_friends, bool a_userSex)
		{
			mFriends.Clear();
			foreach (Player friend in a_friends)
			{
				if (friend.sex != a_userSex)
				{
					mFriends.Add(new TVShowTarget(friend, 0));
				}
			}
		}

		/// <summary>
		/// The array holds {system_id, stars} for friends.
		/// </summary>
		public void SetFriendsStars(JSONNode a_info)
		{
			for (int i = 0; i < a_info.Count; i++)
			{
				TVShowTarget friend = mFriends.Find(f => f.playerInfo.systemId == a_info[i]["system_id"].AsInt);
				if (friend != null)
				{
					friend.stars = a_info[i]["stars"].AsInt;
				}
			}
		}

		public void Clear()
		{
			mPublic.Clear();
			mFriends.Clear();
		}
	}
}
