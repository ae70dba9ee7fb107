using System;
using UnityEngine;

/// <summary>
/// A gift in the inbox: the friend who sent help, or the resource a bonus gives; the claim button
/// takes it.
/// </summary>
public class InboxSlot : MonoBehaviour
{
	public UILabel nameLabel;
	public RewardPanel reward;

	private Action mOnClaim;

	public void Init(string a_name, UserResource a_reward, Action a_onClaim)
	{
		nameLabel.text = a_name;
		reward.ShowData(a_reward == null ? new UserResource[0] : new[] { a_reward });
		mOnClaim = a_onClaim;
	}

	public void OnClaimClick()
	{
		SaveCalls.Call(mOnClaim);
	}
}
