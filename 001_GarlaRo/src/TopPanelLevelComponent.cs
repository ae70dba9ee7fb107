/*
 * Displays the player's level and a progress bar toward the next level, using two resource views
 * that share one icon. The Exp view drives the fill and pulse. The Level view drives the label.
 * ShowHint reports how much experience is still needed.
 */
using UnityEngine;

public class TopPanelLevelComponent : TopPanelSimpleComponent
{
    public GameObject hintContainer;
    public UISprite expSprite;

    private PulseAnimation mPulseAnimation;

    private void Awake()
    {
        mPulseAnimation = GetComponent<PulseAnimation>();
    }

    public void ShowHint()
    {
        var str = new System.Text.StringBuilder(Singleton<FCLocalization>.instance.GetStr("ET_EXPERIENCE"));
        // Settings.levels[level] is the experience threshold for the next level. With a threshold
        // of 500 and 320 exp, the hint shows 180.
        str.Replace("#ExpNeed", string.Empty + (Settings.levels[Singleton<User>.instance.playerData.level] - Singleton<User>.instance.exp));

        TopPanel.instance.ShowHint(hintContainer, str.ToString());
    }

    protected override TopPanelResourceView[] CreateViews()
    {
        var views = new TopPanelResourceView[2];
        views[0] = new TopPanelResourceView(UserResource.EType.Exp, icon, SetExpValue, GetExpValue);
        views[1] = new TopPanelResourceView(UserResource.EType.Level, icon, SetLevelValue, GetLevelValue);

        return views;
    }

    private int GetLevelValue()
    {
        return Singleton<User>.instance.playerData.level;
    }

    private void SetLevelValue(int value, bool useAditionalAnims)
    {
        valueLabel.text = value.ToString();
    }

    private int GetExpValue()
    {
        return Singleton<User>.instance.exp;
    }

    /// <summary>
    /// The fill uses the user's real exp, not the animated value. The passed value only decides
    /// whether to pulse, which happens when it differs from the real value.
    /// </summary>
    private void SetExpValue(int value, bool useAditionalAnims)
    {
        // The current level must be at least 1, because the previous threshold is read at index
        // level - 1. For example, thresholds 300 and 500 with 400 exp give a fill of 0.5.
        float minExp = Settings.levels[Singleton<User>.instance.playerData.level - 1];
        float expDelta = Settings.levels[Singleton<User>.instance.playerData.level] - minExp;
        float curExp = Singleton<User>.instance.exp - minExp;
        expSprite.fillAmount = curExp / expDelta;

        if (value != Singleton<User>.instance.exp)
        {
            mPulseAnimation.Pulse(useAditionalAnims);
        }
    }
}
