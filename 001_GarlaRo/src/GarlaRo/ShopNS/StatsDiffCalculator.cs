using System.Collections.Generic;

namespace GarlaRo.ShopNS
{
	/// <summary>
	/// The player's skills by index (K, I, C), and what trying items on changes in them.
	/// </summary>
	public interface IStatsDiffCalculator
	{
		int GetSkillBaselineAtIndex(int a_index);

		int GetSkillDiffAtIndex(int a_index);
	}

	public static class StatsDiffCalculatorFactory
	{
		private static readonly IStatsDiffCalculator sInstance = new StatsDiffCalculator();

		public static IStatsDiffCalculator GetInstance()
		{
			return sInstance;
		}
	}

	/// <summary>
	/// A skill's baseline is the player's own skill plus the stats of the items worn. A tried-on
	/// item that is not worn adds its stats and takes off the worn items it conflicts with; the
	/// diff is what that changes.
	/// </summary>
	public class StatsDiffCalculator : IStatsDiffCalculator
	{
		public int GetSkillBaselineAtIndex(int a_index)
		{
			Player player = Singleton<User>.instance.playerData;
			int[] skills = { player.basicK, player.basicI, player.basicC };
			return skills[a_index] + Sum(Worn(), a_index);
		}

		public int GetSkillDiffAtIndex(int a_index)
		{
			List<Item> worn = Worn();
			ItemsTrySystem.ItemsTryFasade itemsTry = Singleton<User>.instance.itemsTry;
			List<Item> tried = itemsTry.GetTryedClothes();
			tried.AddRange(itemsTry.GetTryedOrgans());
			tried.RemoveAll(worn.Contains);
			List<Item> takenOff = worn.FindAll(w => Singleton<ItemCrossTypes>.instance.HasConflicts(tried, w));
			return Sum(tried, a_index) - Sum(takenOff, a_index);
		}

		private static List<Item> Worn()
		{
			List<Item> worn = Singleton<User>.instance.playerData.GetEquipedClothes();
			worn.AddRange(Singleton<User>.instance.playerData.GetEquipedOrgans());
			return worn;
		}

		/// <summary>
		/// Stats that are not whole numbers count 0.
		/// </summary>
		private static int Sum(List<Item> a_items, int a_index)
		{
			int sum = 0;
			foreach (Item item in a_items)
			{
				int value;
				int.TryParse(item.stats[a_index], out value);
				sum += value;
			}
			return sum;
		}
	}
}
