/*
 * Carries the data for the top award window: the place, the reward list, the top's title and the
 * action run when the reward is collected. It selects TopAwardWindow as its window type and
 * reports itself as single and not urgent.
 */
#pragma warning disable 0649
using System;
using winSystem;
using GarlaRo.Tops.Logic;

namespace GarlaRo.Tops.Interface.Award
{
	public class TIAwardWinInfo : BaseWindowInfo
	{
		public readonly int						place;
		public readonly UserResource[]			reward;
		public readonly string					challengeTitle;
		public readonly Action					onGetReward;
		
		public TIAwardWinInfo(int place, UserResource[] reward, string challengeTitle, Action onGetReward)
		{
			this.place = place;
			this.reward = reward;
			this.challengeTitle = challengeTitle;
			this.onGetReward = onGetReward;
		}

	    public override BaseWindow.EType windowType
	    {
	        get { return BaseWindow.EType.TopAwardWindow; }
	    }

        protected override bool isSingle
        {
            get { return true; }
        }

        public override bool isUrgent
        {
            get { return false; }
        }

		public bool hasReward
		{
			get
			{
				// False for a null or empty reward array, which switches the window to its
				// no-reward view.
				return reward != null && reward.Length > 0;
			}
		}
	}
}
