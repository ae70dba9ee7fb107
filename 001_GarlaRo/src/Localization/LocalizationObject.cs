using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Labels that show a localized string after a prefix, and show it again when the locale
/// changes.
/// </summary>
public class LocalizationObject : MonoBehaviour
{
	private readonly Dictionary<UILabel, KeyValuePair<string, string>> mLabels = new Dictionary<UILabel, KeyValuePair<string, string>>();

	private void Awake()
	{
		Singleton<FCLocalization>.instance.OnLocaleChanged += UpdateLabels;
	}

	private void OnDestroy()
	{
		Singleton<FCLocalization>.instance.OnLocaleChanged -= UpdateLabels;
	}

	public void SetLabelKey(string a_prefix, UILabel a_label, string a_key)
	{
		mLabels[a_label] = new KeyValuePair<string, string>(a_prefix, a_key);
		a_label.text = a_prefix + Singleton<FCLocalization>.instance.GetStr(a_key);
	}

	private void UpdateLabels()
	{
		foreach (UILabel label in new List<UILabel>(mLabels.Keys))
		{
			SetLabelKey(mLabels[label].Key, label, mLabels[label].Value);
		}
	}
}
