using System;

namespace GarlaRo.Tops.Logic
{
	/// <summary>
	/// A row of a ranking: the place, the player, the score, the reward in gold (0: none) and the
	/// change of place since the player's last look (null: unknown). Players sort by place.
	/// </summary>
	public class TLPlayer : IComparable<TLPlayer>
	{
		public readonly int place;
		public readonly Player playerData;
		public readonly int score;
		public readonly int reward;
		public readonly int? diff;

		public TLPlayer(int a_place, Player a_playerData, int a_score, int a_reward, int? a_diff)
		{
			place = a_place;
			playerData = a_playerData;
			score = a_score;
			reward = a_reward;
			diff = a_diff;
		}

		public int CompareTo(TLPlayer a_other)
		{
			return place.CompareTo(a_other.place);
		}
	}
}
