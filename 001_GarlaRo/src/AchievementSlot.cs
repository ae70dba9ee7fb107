using UnityEngine;

/// <summary>
/// An achievement in the achievements window: its name for the player's sex, level, progress
/// against the next level's limit and the reward that waits. On the user's own achievement the
/// claim button shows while a reward waits, and takes it.
/// </summary>
public class AchievementSlot : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel progressLabel;
	public UILabel rewardLabel;
	public GameObject claimButton;

	private int mId;
	private AchievementsProgress mProgress;

	public void Init(Achievements.Data a_achievement, Player a_player, bool a_isUser)
	{
		mId = a_achievement.id;
		mProgress = a_player.achievements;
		int level = mProgress.GetAchievementLevel(mId);
		bool hasReward = mProgress.HasReward(mId);
		nameLabel.text = a_player.sex ? a_achievement.mname : a_achievement.fname;
		levelLabel.text = level.ToString();
		progressLabel.text = mProgress.GetAchievementProgress(mId) + "/" + a_achievement.limits[Mathf.Min(level, a_achievement.limits.Length - 1)];
		rewardLabel.text = hasReward ? a_achievement.bonuses[mProgress.GetActiveReward(mId) - 1] : string.Empty;
		claimButton.SetActive(a_isUser && hasReward);
	}

	public void OnClaimClick()
	{
		mProgress.RewardReceived(mId);
	}
}
