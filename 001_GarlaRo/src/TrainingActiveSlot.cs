/*
 * Silver training slot that adds progress, silver price and ticket price to the base slot's
 * display. When the skill value is below the training's range, it swaps the click button for an
 * inactive view.
 */
using System;
using System.Text;
using UnityEngine;

public class TrainingActiveSlot : TrainingLearnSlot
{
	public UILabel ticketsValue;
	public UILabel progressLabel;
	public UISlider progressBar;
	public NotificationHintController notEnoughTicketsHint;

	public event System.Action OnSkillUnsync;

	public override void UpdateData(int a_skillValue)
	{
		base.UpdateData(a_skillValue);

        // Example: with min 4, max 10 and value 7, currVal is 2 and allVal is 6, so the label
        // reads 2 of 6 and the bar sits at about 0.33. A value of 5 or less gives a negative
        // currVal, which disables the slot and shows 0 in the label.
        int currVal = a_skillValue - mTraining.skillRequiredMin - 1;
        int allVal = mTraining.skillRequiredMax - mTraining.skillRequiredMin;
        string valStr;

        if (currVal < 0)
        {
            EnableSlot(false);
            valStr = 0 + " " + Singleton<FCLocalization>.instance.GetStr("ET_OF") + " " + allVal;
        }
        else
        {
            EnableSlot(true);
            valStr = currVal + " " + Singleton<FCLocalization>.instance.GetStr("ET_OF") + " " + allVal;
        }

		progressLabel.text = valStr;
		priceValue.text = "" + mTraining.priceSilver;
		ticketsValue.text = "-" + mTraining.priceTicket;
		progressBar.value = (float)currVal/allVal;
	}
	
	private string ExceptionMessageBuilder(int skillValue)
	{
		StringBuilder excMsg = new StringBuilder();
		excMsg.Append("training name: ");
		excMsg.Append(training.name);
		excMsg.Append("; ");
		
		excMsg.Append("training skill limits: ");
		excMsg.Append(training.skillRequiredMin);
		excMsg.Append(" ");
		excMsg.Append(training.skillRequiredMax);
		excMsg.Append("; ");
		
		excMsg.Append("current skill value: ");
		excMsg.Append(skillValue);
		excMsg.Append(";");

		return excMsg.ToString();
	}

	private void EnableSlot(bool enable)
	{
		inactiveView.SetActive(!enable);
        button.gameObject.SetActive(enable);
	}
	
	public void ShowNotEnoughTicketsHint()
	{
		ResourceSingletonBehaviour<winSystem.PermanentWindows>.instance.notificationHint.ShowMessage(Singleton<FCLocalization>.instance.GetStr("ET_NOT_ENOUGH_TICKETS"));
	}
}
