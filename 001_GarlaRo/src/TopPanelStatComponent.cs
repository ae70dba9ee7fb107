/*
 * Shows one main stat in the top panel, with a hint explaining it. House design is read from the
 * player's data. The other stats are read as baselines from the stats diff calculator, at the
 * index given by the stat enum's numeric value. The resource type used for views and sales is
 * mapped from the stat, and Strength maps to Beauty. Showing a hint looks up a localization key
 * per stat. For house design it fills in the craft bonus or the shop unlock level. It pads the
 * text with spaces before passing it to the panel's hint controller.
 */
using UnityEngine;
using System.Text;

public class TopPanelStatComponent : TopPanelOneValueComponent
{
    public StatType.EMain type;
    public GameObject hintContainer;

    private HintSystem.AnimatedHint mHintInstance;

    protected override void Init()
    {
        icon.spriteName = StatType.GetIcon(type);

        icon.MakePixelPerfect();
    }

    protected override UserResource.EType getType()
    {
        switch (type)
        {
            case StatType.EMain.Strength:
                return UserResource.EType.Beauty;
            case StatType.EMain.Intellect:
                return UserResource.EType.Intelligence;
            case StatType.EMain.Style:
                return UserResource.EType.Style;
            case StatType.EMain.HouseDesign:
                return UserResource.EType.HouseDesign;
            default:
                // An unlisted stat falls back to Beauty.
                return UserResource.EType.Beauty;
        }
    }

    protected override int getRealValue()
    {
        if (type == StatType.EMain.HouseDesign)
        {
            return Singleton<User>.instance.playerData.design;
        }
        return getCharacterStatValue();
    }

    private int getCharacterStatValue()
    {
        // The enum's numeric value must match the calculator's skill index.
        int skillIndex = (int)type;
        GarlaRo.ShopNS.IStatsDiffCalculator instance = GarlaRo.ShopNS.StatsDiffCalculatorFactory.GetInstance();
        return instance.GetSkillBaselineAtIndex(skillIndex);
    }

    public void ShowHint()
    {
        string finalText = Singleton<FCLocalization>.instance.GetStr(DetermineLocalizationKey());

        if (type == StatType.EMain.HouseDesign)
        {
            finalText = HouseCraftHintModifier(finalText);
        }

        TopPanel.instance.ShowHint(hintContainer, AddSpaces(finalText));
    }

    private string DetermineLocalizationKey()
    {
        switch (type)
        {
            case StatType.EMain.Strength:
                return "ET_BEAUTY_SKILL_HINT";
            case StatType.EMain.Intellect:
                return "ET_INTELLECT_SKILL_HINT";
            case StatType.EMain.Style:
                return "ET_STYLE_SKILL_HINT";
            case StatType.EMain.HouseDesign:
                return "ET_HOUSE_DESIGN_HINT";
        }

        // An unlisted stat logs an exception, and "Unknown" is then used as the localization key.
        Debug.LogException(new System.Exception("Unknown hint type"));
        return "Unknown";
    }

    private string HouseCraftHintModifier(string finalText)
    {
        if (Singleton<User>.instance.playerData.playerHouse.isShopAvailable)
        {
            StringBuilder str = new StringBuilder(finalText);
            // The bonus is the reduction in percent, so a craft coefficient of 0.85 shows 15.
            str.Replace("#CRAFTBONUS", Mathf.RoundToInt((1 - Singleton<User>.instance.craftCoef) * 100).ToString());

            return str.ToString();
        }
        else
        {
            // Before the house shop unlocks, a different hint is shown, with "%level%" replaced by
            // the unlock level.
            return Singleton<FCLocalization>.instance.GetStr("ET_HOUSE_DESIGN_HINT2").Replace("%level%", Settings.houseShopUnlockLevel.ToString());
        }
    }

    /// <summary>
    /// One space is added on each side, so "abc" becomes " abc ".
    /// </summary>
    private string AddSpaces(string hint)
    {
        StringBuilder str = new StringBuilder();
        str.Append(" ");
        str.Append(hint);
        str.Append(" ");

        return str.ToString();
    }
}
