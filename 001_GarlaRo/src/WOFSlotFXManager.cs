using UnityEngine;

/// <summary>
/// The effect over the place where the won sector stops: each win plays it from the start.
/// </summary>
public class WOFSlotFXManager : MonoBehaviour
{
	public GameObject selectFX;

	public void PlaySelectAnim()
	{
		selectFX.SetActive(false);
		selectFX.SetActive(true);
	}
}
