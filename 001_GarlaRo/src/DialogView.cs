using UnityEngine;

/// <summary>
/// Shows a message in its label; a new message replaces the last.
/// </summary>
public class DialogView : MonoBehaviour
{
	public UILabel label;

	public void Show(string a_message)
	{
		label.text = a_message;
		gameObject.SetActive(true);
	}
}
