/*
 * Adds the training's gold price after the base slot fields.
 */
using UnityEngine;

public class TrainingGoldSlot : TrainingLearnSlot {
	public override void UpdateData(int a_skillValue)
	{
		base.UpdateData(a_skillValue);
		priceValue.text = "" + mTraining.priceGold;
	}
}
