/*
 * Switches the target presenter between public and friends modes from two buttons. Clicks before
 * Init, and clicks for the mode already active, are ignored. After each switch, the animator's
 * IsFriendsMode flag is set from the presenter's mode. Init also fills both button labels from
 * localized strings.
 */
using UnityEngine;

using GarlaRo.Navigation;
using winSystem;
using ShowLogic;
using GarlaRo.Shop;

public class TargetSelectButtonsView : MonoBehaviour
{
    public UILabel leftButtonLabel;
    public UILabel rightButtonLabel;
    public Animator animator;

    private TargetSelectPresenter mShowPresenter;
    private bool inited;

    public void Init(TargetSelectPresenter showPresenter)
    {
        inited = true;
        mShowPresenter = showPresenter;
        // The player's sex flag picks which localized key the left label shows.
        leftButtonLabel.text = FCLocalization.instance.GetStr(User.instance.playerData.sex ?  "ET_ALL_GIRLS" : "ET_ALL_GUYS");
        rightButtonLabel.text = FCLocalization.instance.GetStr("ET_MY_FRIENDS");
    }

    public void SwitchToPublic()
    {
        if(!inited)
            return;

        if(!mShowPresenter.IsFriendsMode())
            return;

        mShowPresenter.SwitchToPublic();
        UpdateAnimator();
    }

    public void SwitchToFriends()
    {
        if(!inited)
            return;

        if(mShowPresenter.IsFriendsMode())
            return;

        mShowPresenter.SwitchToFriends();
        UpdateAnimator();
    }

    private void UpdateAnimator()
    {
        animator.SetBool("IsFriendsMode", mShowPresenter.IsFriendsMode());
    }

    public void UpdateView()
    {

    }
}
