/*
 * Controls the city panel. Its button builds a friends panel from the prefab on first use and
 * reactivates it later, then plays a tween forward or backward and flips an arrow icon to match. A
 * tween factor of zero means the panel is hidden. Clicks are ignored while a tween runs. The open
 * event fires when opening starts, and a tween that finishes hidden deactivates the friends panel
 * and fires the close event. Awake also shows the timer for the current challenge or hides it when
 * there is none.
 */
using System;
using UnityEngine;

public class CityControllPanel : MonoBehaviour
{
    private const float FLIP_ARROW_ICON_POS_Y = 1.0f;

    public FriendsPanel friendsPanelPrefab;
    public GameObject friendsPanelContainer;
    public UITweener showPanelAnimation;
    public Transform arrowIcon;
    public GarlaRo.Tops.Interface.TIChallengeTimer topsTimer;

    public event Action OnPanelOpen;
    public event Action OnPanelClose;

    private FriendsPanel m_FriendsPanel;
    private CityFriendsPanelController m_PanelController;
    private bool m_AnimationInProgress;

    void Awake()
    {
        showPanelAnimation.AddOnFinished(OnAnimationComplete);

        var challenge = Singleton<GarlaRo.Tops.Game.TGDataManager>.instance.allData.GetCurrentChallenge();
        if (challenge != null)
        {
            topsTimer.SetData(challenge.firstCategory.description as GarlaRo.Tops.Logic.TLChallengeCategoryDesc, new GarlaRo.Tops.Game.TGCategoryPresenter());
        }
        else
        {
            topsTimer.Hide();
        }
    }

    public void OnFriendsButtonClick()
    {
        if (m_AnimationInProgress)
            return;
        if (m_FriendsPanel == null)
        {
            m_PanelController = new CityFriendsPanelController();
            m_FriendsPanel = GameObjectUtils.AddChild(friendsPanelContainer, friendsPanelPrefab, true, false);
            m_FriendsPanel.SetController(m_PanelController);
        }
        else
        {
            m_FriendsPanel.gameObject.SetActive(true);
        }

        // isPanelHidden is read before the tween plays, so here it still describes the state being
        // left.
        TransformUtils.Flip(arrowIcon, false, isPanelHidden);
        TransformUtils.SetPosY(arrowIcon, isPanelHidden ? FLIP_ARROW_ICON_POS_Y : 3.0f);

        if (isPanelHidden)
            SaveCalls.Call(OnPanelOpen);

        showPanelAnimation.Play(isPanelHidden);
        m_AnimationInProgress = true;
    }

    public bool isPanelHidden
    {
        get { return Mathf.Approximately(showPanelAnimation.tweenFactor, 0.0f); }
    }

    public void OpenSettings()
    {
        winSystem.WinHelper.ShowSettingsWindow();
    }

    public void OpenTops()
    {
        Singleton<GarlaRo.Tops.Game.TGDataManager>.instance.GoToTopScene();
    }

    void OnAnimationComplete()
    {
        m_AnimationInProgress = false;
        // Only a closing tween ends with a zero factor, so the panel is deactivated and the event
        // fires only then.
        if (isPanelHidden)
        {
            m_FriendsPanel.gameObject.SetActive(false);
            SaveCalls.Call(OnPanelClose);
        }
    }
}
