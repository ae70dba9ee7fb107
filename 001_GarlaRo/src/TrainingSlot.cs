/*
 * Sets the icon sprite from the training and resizes it to pixel size.
 */
using UnityEngine;

public class TrainingSlot : MonoBehaviour
{
	public UISprite iconSprite;
	
	public void SetData(TrainingRoom.Data a_training)
	{
		iconSprite.spriteName = a_training.icon;
		iconSprite.MakePixelPerfect();
	}
};
