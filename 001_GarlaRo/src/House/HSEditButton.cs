using UnityEngine;

namespace House.Shop
{
	/// <summary>
	/// The house's edit button: enters the edit mode, which hides the top panel's objects, and
	/// leaves it.
	/// </summary>
	public class HSEditButton : MonoBehaviour
	{
		public HouseTopPanel topPanel;

		public bool editMode { get; private set; }

		public void OnClick()
		{
			editMode = !editMode;
			if (editMode)
			{
				topPanel.EnterEditMode();
			}
			else
			{
				topPanel.ExitEditMode();
			}
		}
	}
}
