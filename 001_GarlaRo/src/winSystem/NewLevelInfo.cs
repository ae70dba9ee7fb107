using System.Collections.Generic;

namespace winSystem
{
	/// <summary>
	/// The level-up window's data: the level reached and its rewards.
	/// </summary>
	public class NewLevelInfo : BaseWindowInfo
	{
		public readonly int level;
		public readonly List<UserResource> rewards;

		public NewLevelInfo(int a_level, List<UserResource> a_rewards)
		{
			level = a_level;
			rewards = a_rewards;
		}

		public override BaseWindow.EType windowType
		{
			get { return BaseWindow.EType.NewLevel; }
		}

		/// <summary>
		/// A level reached in a show waits for the show's windows.
		/// </summary>
		public override bool isUrgent
		{
			get { return false; }
		}
	}
}
