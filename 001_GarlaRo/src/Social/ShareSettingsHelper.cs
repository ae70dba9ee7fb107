using UnityEngine;

/// <summary>
/// Keeps a share toggle's state in PlayerPrefs under its key. Sharing is on until the player turns
/// it off.
/// </summary>
public static class ShareSettingsHelper
{
	public static void SetToggleValue(string a_key, UIToggle a_toggle)
	{
		SetToggleValue(a_key, a_toggle, true);
	}

	/// <summary>
	/// A hidden toggle is off.
	/// </summary>
	public static void SetToggleValue(string a_key, UIToggle a_toggle, bool a_visible)
	{
		a_toggle.gameObject.SetActive(a_visible);
		a_toggle.value = a_visible && PlayerPrefs.GetInt(a_key, 1) != 0;
	}

	/// <summary>
	/// A hidden toggle's state is not the player's choice, so it is not kept.
	/// </summary>
	public static void SaveToggleValue(string a_key, UIToggle a_toggle)
	{
		if (a_toggle.gameObject.activeSelf)
		{
			PlayerPrefs.SetInt(a_key, a_toggle.value ? 1 : 0);
		}
	}
}
