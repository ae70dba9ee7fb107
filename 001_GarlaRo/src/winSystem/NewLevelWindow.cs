namespace winSystem
{
	/// <summary>
	/// The level the player has reached and its rewards.
	/// </summary>
	public class NewLevelWindow : BaseWindow
	{
		public UILabel levelLabel;
		public RewardPanel rewardPanel;

		public override EType windowType
		{
			get { return EType.NewLevel; }
		}

		protected override void onShow(BaseWindowInfo a_info)
		{
			NewLevelInfo info = (NewLevelInfo)a_info;
			levelLabel.text = info.level.ToString();
			rewardPanel.ShowData(info.rewards.ToArray());
		}
	}
}
