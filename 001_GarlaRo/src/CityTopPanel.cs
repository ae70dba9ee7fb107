/*
 * Switches the city top panel between its normal resource view and a three-stat view while certain
 * windows lock or unlock clicks. Locking for the storage, inbox or news window disables the
 * action-event component and swaps in the k, i and c stats. Unlocking for those windows, or for
 * the invite-friend or social-connect window, re-enables it and swaps back. Window types not
 * listed in either switch are ignored.
 */
using UnityEngine;
using winSystem;

public class CityTopPanel : TopPanel
{
    public GameObject allStatsComponent;
    public GameObject ticketsComponent;
    public GameObject kStat;
    public GameObject iStat;
    public GameObject cStat;
    [HideInInspector]
    public TopPanelComponent actionEventComponent;

    protected override void OnLockClicks(BaseWindow.EType type = BaseWindow.EType.None)
    {
        switch (type)
        {
            case BaseWindow.EType.StorageWindow:
            case BaseWindow.EType.Inbox:
            case BaseWindow.EType.NewsWindow:
                if (actionEventComponent != null)
                {
                    actionEventComponent.Disable();
                }

                // Passing true hides the general stats and tickets and shows the k/i/c stats;
                // passing false reverses that.
                UpdateKIS(true);
                break;
        }
    }

    protected override void OnUnlockClicks(BaseWindow.EType type = BaseWindow.EType.None)
    {
        switch (type)
        {
            case BaseWindow.EType.StorageWindow:
            case BaseWindow.EType.InviteFriendWindow:
            case BaseWindow.EType.Inbox:
            case BaseWindow.EType.NewsWindow:
            case BaseWindow.EType.SocialConnect:
                if (actionEventComponent != null)
                {
                    actionEventComponent.Enable();
                }

                UpdateKIS(false);
                break;
        }
    }

    /// <summary>
    /// Null references are skipped, so any of the five objects may be left unassigned. The objects
    /// being hidden are always switched off before the ones being shown are switched on, which is
    /// why the same toggle appears in two blocks.
    /// </summary>
    private void UpdateKIS(bool show)
    {
        if (show)
        {
            if (allStatsComponent != null)
            {
                allStatsComponent.SetActive(!show);
            }

            if (ticketsComponent != null)
            {
                ticketsComponent.SetActive(!show);
            }
        }

        if (kStat != null)
        {
            kStat.SetActive(show);
        }
        if (iStat != null)
        {
            iStat.SetActive(show);
        }
        if (cStat != null)
        {
            cStat.SetActive(show);
        }

        if (!show)
        {
            if (allStatsComponent != null)
            {
                allStatsComponent.SetActive(!show);
            }

            if (ticketsComponent != null)
            {
                ticketsComponent.SetActive(!show);
            }
        }

        // The table is repositioned after the swap so the remaining entries close up around the
        // changed set of visible children.
        if (topLeftTable != null)
        {
            topLeftTable.Reposition();
        }
    }
}
