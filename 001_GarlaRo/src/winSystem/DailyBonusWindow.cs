using System.Linq;
using UnityEngine;

namespace winSystem
{
	/// <summary>
	/// The daily bonus: the reward of each day of the streak, a panel a day as the window holds them,
	/// with today's marked and shown again on its own. The claim button takes today's reward.
	/// </summary>
	public class DailyBonusWindow : BaseWindow
	{
		public RewardPanel[] dayRewards;
		public GameObject todayMark;
		public RewardPanel todayReward;

		public override EType windowType
		{
			get { return EType.DailyBonus; }
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			DailyBonus bonus = Singleton<DailyBonus>.instance;
			for (int i = 0; i < dayRewards.Length; i++)
			{
				dayRewards[i].ShowData(Resources(bonus.GetDayReward(i)));
			}
			todayMark.transform.SetParent(dayRewards[bonus.days - 1].transform, false);
			todayReward.ShowData(Resources(bonus.GetActiveDayReward()));
		}

		public void OnClaimClick()
		{
			Singleton<DailyBonus>.instance.OnRecieveDailyBonus();
			Close();
		}

		/// <summary>
		/// A day's gold and tickets; an amount of none is left out.
		/// </summary>
		private static UserResource[] Resources(DailyBonus.DayReward_t a_reward)
		{
			return new[] { new UserResource(UserResource.EType.Gold, a_reward.gold.ToString()), new UserResource(UserResource.EType.Tickets, a_reward.tickets.ToString()) }
				.Where(r => r.delta > 0).ToArray();
		}
	}
}
