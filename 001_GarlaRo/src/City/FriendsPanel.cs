using UnityEngine;

/// <summary>
/// The friends panel: the user's slot, then one for each friend; a tapped slot goes to the
/// panel's controller.
/// </summary>
public class FriendsPanel : MonoBehaviour
{
	public FriendSlot slotPrefab;
	public UIGrid grid;

	public void SetController(FriendsPanelController a_controller)
	{
		AddSlot(new FriendSlotData(Singleton<User>.instance.playerData, true), a_controller);
		foreach (Player friend in Singleton<User>.instance.friends)
		{
			AddSlot(new FriendSlotData(friend, false), a_controller);
		}
		grid.Reposition();
	}

	private void AddSlot(FriendSlotData a_data, FriendsPanelController a_controller)
	{
		grid.gameObject.AddChild(slotPrefab).Init(a_data, a_controller.OnSlotClick);
	}
}

/// <summary>
/// What a tap on a friends panel's slot does.
/// </summary>
public abstract class FriendsPanelController
{
	public void OnSlotClick(FriendSlot a_slot)
	{
		onPlayerSlotClick(a_slot);
	}

	protected abstract void onPlayerSlotClick(FriendSlot a_slot);
}
