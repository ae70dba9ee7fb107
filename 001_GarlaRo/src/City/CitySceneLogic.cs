using UnityEngine;

/// <summary>
/// The city: opens where its camera was left, and shows or closes the tops panel.
/// </summary>
public class CitySceneLogic : MonoBehaviour
{
	public CityCamera cityCamera;
	public GameObject topsPanel;

	private void Awake()
	{
		if (Settings.CityCameraPosition.HasValue)
		{
			cityCamera.transform.localPosition = Settings.CityCameraPosition.Value;
		}
	}

	public void ShowCloseTopsPanel()
	{
		topsPanel.SetActive(!topsPanel.activeSelf);
	}
}
