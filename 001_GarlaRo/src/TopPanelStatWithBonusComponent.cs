using UnityEngine;

/// <summary>
/// Extends a stat entry with a label showing how tried items change that stat. The label updates on
/// every tried-items update, subscribed in Init and unsubscribed in Clear.
/// </summary>
public class TopPanelStatWithBonusComponent : TopPanelStatComponent
{
    public UILabel bonusLabel;

    protected override void Init()
    {
        base.Init();

        Singleton<User>.instance.tryedItems.OnUpdate += UpdateBonusLabel;
        UpdateBonusLabel();
    }

    protected override void Clear()
    {
        // The tried-items list may already be gone during teardown, so unsubscribing is skipped in
        // that case.
        if (Singleton<User>.instance.tryedItems != null)
            Singleton<User>.instance.tryedItems.OnUpdate -= UpdateBonusLabel;

        base.Clear();
    }

    #region Bonus label new
    private void UpdateBonusLabel()
    {
        int skillIndex = (int)type;
        GarlaRo.ShopNS.IStatsDiffCalculator instance = GarlaRo.ShopNS.StatsDiffCalculatorFactory.GetInstance();
        int skillValue = instance.GetSkillDiffAtIndex(skillIndex);

        // A zero difference hides the label. A positive one shows green "+n", and a negative one
        // shows red with its own minus sign, for example "-3".
        if (skillValue == 0)
        {
            bonusLabel.gameObject.SetActive(false);
        }
        else
        {
            bonusLabel.gameObject.SetActive(true);
            UpdateBonusLabelTextForSkillValue(skillValue);
        }
    }

    private void UpdateBonusLabelTextForSkillValue(int skillValue)
    {
        if (skillValue > 0)
        {
            bonusLabel.color = Color.green;
            bonusLabel.text = "+" + skillValue;
        }
        else
        {
            bonusLabel.color = Color.red;
            bonusLabel.text = string.Empty + skillValue;
        }
    }
    #endregion
}
