using UnityEngine;

/// <summary>
/// A friend to invite: the name, and the toggle that picks the friend.
/// </summary>
public class InviteFriendSlot : MonoBehaviour
{
	public UILabel nameLabel;
	public UIToggle toggle;

	public Social.SNInviteFriend friend { get; private set; }

	public void Init(Social.SNInviteFriend a_friend, bool a_selected)
	{
		friend = a_friend;
		nameLabel.text = a_friend.name;
		toggle.value = a_selected;
	}
}
