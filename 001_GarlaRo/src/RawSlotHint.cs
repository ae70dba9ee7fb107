/*
 * Fills the hint's name and description labels from the given item.
 */
using UnityEngine;

public class RawSlotHint : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	
	public void Show(Item item)
	{
		nameLabel.text = item.label;
		descriptionLabel.text = item.description;
	}
}
