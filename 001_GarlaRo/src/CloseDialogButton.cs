/*
 * On click, activates each listed object, skipping null entries, then hides the dialog.
 */
using UnityEngine;

public class CloseDialogButton : MonoBehaviour 
{
	public GameObject dialog;
	public GameObject[] activateOnClose = new GameObject[0];
	
	//on click in editor
	public void OnClick()
	{
		foreach(GameObject activeOnceGO in activateOnClose)
		{
			if(null == activeOnceGO) continue;
			activeOnceGO.SetActive(true);
		}
		dialog.SetActive(false);
	}
}
