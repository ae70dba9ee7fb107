/*
 * Shows this button only while the OurGamesAds action event exists and can be shown, and draws
 * that event's icon. It re-checks whenever action events or the ad controller's data change.
 * OnDestroy removes both subscriptions. A click opens the event's news window.
 */
using UnityEngine;
using ActionEventNS;

public class OurGamesAdButton : MonoBehaviour
{
    public tk2dSprite icon;
    private OurGamesAdInfo mActionEvent;

    void Start()
    {
        Singleton<User>.instance.actionEvents.OnActionEventsChange += UpdateData;
        Singleton<OurGamesAdShowingController>.instance.OnDataUpdated += UpdateData;
        UpdateData();
    }

    private void OnDestroy()
    {
        Singleton<User>.instance.actionEvents.OnActionEventsChange -= UpdateData;
        Singleton<OurGamesAdShowingController>.instance.OnDataUpdated -= UpdateData;
    }

    private void UpdateData()
    {
        // The as-cast gives null when the event is missing or of another type, which hides the
        // button.
        mActionEvent = Singleton<User>.instance.actionEvents.GetActionEvent(ActionEvent.E_Type.OurGamesAds) as OurGamesAdInfo;
        if(mActionEvent != null && mActionEvent.canShow)
        {
            gameObject.SetActive(true);
            CollectionManager.DrawImage(icon, mActionEvent.buttonIcon);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        mActionEvent.ShowNewsWindow();
    }
}
