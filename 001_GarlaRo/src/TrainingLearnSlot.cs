/*
 * Base view for one training. SetData stores the training and calls the virtual UpdateData, which
 * fills the skill icon, name, image and improve amount. Subclasses override UpdateData to show
 * prices. A click raises OnClickEvent with the button transform and the stored training.
 */
using System;

using UnityEngine;

public class TrainingLearnSlot : MonoBehaviour
{
	private const string PINK_SKILL_SPRITENAME = "SlotPurple";
	private const string GREEN_SKILL_SPRITENAME = "SlotGreen";
	private const string YELLOW_SKILL_SPRITENAME = "SlotYellow";

	public tk2dSprite icon;

	public UISprite iconBackground;
	public UILabel mainLabel;
	public UISprite skillIcon;
	public UILabel skillAddLabel;
	public UILabel priceValue;

	public Transform button;
	public GameObject inactiveView;

    public guidance.GuideArrow guideArrow;

	public event Action<Transform, TrainingRoom.Data> OnClickEvent;

    protected TrainingRoom.Data mTraining;
    public TrainingRoom.Data training { get { return mTraining; } }

    public void SetData(TrainingRoom.Data training, int skillValue)
    {
        mTraining = training;
        UpdateData(skillValue);
    }
	
	public virtual void UpdateData(int skillValue)
	{
        // Subtracts 1 from skillId before casting, so skillId 1 maps to enum value 0.
        skillIcon.spriteName = StatType.GetIcon((StatType.EMain)(mTraining.skillId - 1));
        skillIcon.MakePixelPerfect();
		mainLabel.text = mTraining.name;
		CollectionManager.DrawImage(icon, mTraining.icon);
		skillAddLabel.text = "+" + mTraining.improveVal;
	}

	public void OnClick() {
        SaveCalls.Call(OnClickEvent, button, mTraining);
	}

    public static string GetBackgroundSprite(int skillId)
    {
        // Any id other than 0 to 2 falls back to the green sprite, the same as id 1.
        switch (skillId)
        {
            case 0:
                return PINK_SKILL_SPRITENAME;
            case 1:
                return GREEN_SKILL_SPRITENAME;
            case 2:
                return YELLOW_SKILL_SPRITENAME;
            default:
                return GREEN_SKILL_SPRITENAME;
        }
    }
}
