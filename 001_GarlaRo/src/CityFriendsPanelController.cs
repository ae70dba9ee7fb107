/*
 * Clicking a friend's slot goes to that friend's home by player id, and the user's own slot goes
 * to "House".
 */
using UnityEngine;

public class CityFriendsPanelController : FriendsPanelController
{
    protected override void onPlayerSlotClick(FriendSlot slot)
    {
        string shortcut = "House";
        if (!slot.data.isUser)
            shortcut = "friendHome/" + slot.data.player.id;
        Singleton<SceneTeleporter>.instance.GoByShortcut(shortcut);
    }
}
