/*
 * Forwards a door index to the helper that opens the shop unlock window.
 */
using UnityEngine;
using winSystem;

public class ChooseShopButtonBehavier : MonoBehaviour 
{
	public void OpenUnlockShopWindow(int index)
	{
		WinHelper.OpenUnlockShopWindow(index);
	}
}
