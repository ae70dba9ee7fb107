using System;
using ShowLogic;

namespace Show.Network
{
	/// <summary>
	/// Asks the server for opponents: more public ones, and the friends' stars for a show type.
	/// </summary>
	public class TVShowServerOperations
	{
		public event Action OnReceiveTargets;
		public event Action OnReceiveFriendsInfo;

		/// <summary>
		/// Each answer adds the next public opponents to TVShow's targets.
		/// </summary>
		public void AskNewTargets(int a_showType)
		{
			RequestBehaviour requests = SingletonBehaviour<RequestBehaviour>.instance;
			requests.SetHandler(RequestBehaviour.Requests.getShowTargets, a_answer =>
			{
				Singleton<TVShow>.instance.targets.AddPublic(a_answer["body"]);
				SaveCalls.Call(OnReceiveTargets);
			});
			requests.Send(RequestBehaviour.Requests.getShowTargets, null, "showType", a_showType);
		}

		/// <summary>
		/// The friends are the targets at once; their stars follow with the answer.
		/// </summary>
		public void AskFriendsInfo(int a_showType)
		{
			User user = Singleton<User>.instance;
			Singleton<TVShow>.instance.targets.SetFriends(user.friends, user.playerData.sex);
			RequestBehaviour requests = SingletonBehaviour<RequestBehaviour>.instance;
			requests.SetHandler(RequestBehaviour.Requests.getFriendsShowInfo, a_answer =>
			{
				Singleton<TVShow>.instance.targets.SetFriendsStars(a_answer["body"]);
				SaveCalls.Call(OnReceiveFriendsInfo);
			});
			requests.Send(RequestBehaviour.Requests.getFriendsShowInfo, null, "showType", a_showType);
		}

		public void Reset()
		{
			Singleton<TVShow>.instance.targets.Clear();
		}
	}
}
