namespace winSystem
{
	/// <summary>
	/// A player's visible achievements, a slot each. While it is open, a claimed or a new reward
	/// shows at once.
	/// </summary>
	public class AchievementsWindow : BaseWindow
	{
		public AchievementSlot slotPrefab;
		public UIGrid slotsContainer;

		private AchievementsInfo mInfo;

		public override EType windowType
		{
			get { return EType.Achievements; }
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			mInfo = (AchievementsInfo)a_info;
			mInfo.player.achievements.OnRewardChange += ShowSlots;
			ShowSlots();
		}

		protected override void onClose()
		{
			mInfo.player.achievements.OnRewardChange -= ShowSlots;
		}

		/// <summary>
		/// A window destroyed while open, as on a restart, stops following the changes too.
		/// </summary>
		protected override void clear()
		{
			onClose();
		}

		private void ShowSlots()
		{
			GameObjectUtils.ClearChildren(slotsContainer.gameObject);
			foreach (Achievements.Data achievement in Singleton<Achievements>.instance.IterateAllAchievements())
			{
				if (achievement.visible)
				{
					slotsContainer.gameObject.AddChild(slotPrefab).Init(achievement, mInfo.player, mInfo.isUser);
				}
			}
			slotsContainer.Reposition();
		}
	}
}
