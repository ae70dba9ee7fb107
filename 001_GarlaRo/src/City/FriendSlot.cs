using System;
using UnityEngine;

/// <summary>
/// A player's slot in the friends panel: name and level; a tap calls back with the slot.
/// </summary>
public class FriendSlot : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel levelLabel;

	private Action<FriendSlot> mOnClick;

	public FriendSlotData data { get; private set; }

	public void Init(FriendSlotData a_data, Action<FriendSlot> a_onClick)
	{
		data = a_data;
		mOnClick = a_onClick;
		nameLabel.text = a_data.player.name;
		levelLabel.text = a_data.player.level.ToString();
	}

	private void OnClick()
	{
		mOnClick(this);
	}
}

/// <summary>
/// The player a friends panel's slot shows; isUser for the user's own slot.
/// </summary>
public class FriendSlotData
{
	public readonly Player player;
	public readonly bool isUser;

	public FriendSlotData(Player a_player, bool a_isUser)
	{
		player = a_player;
		isUser = a_isUser;
	}
}
