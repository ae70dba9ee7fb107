using UnityEngine;

/// <summary>
/// A slot's hint that tells why a buff cannot be used; it hides by itself after a while.
/// </summary>
public class BuffWarningHint : MonoBehaviour
{
	public enum E_Type
	{
		Beauty,
		Iq,
		Style,
		Energy,
		EnergyFull
	}

	private const float SHOW_SECONDS = 3f;

	/// <summary>
	/// The text of each E_Type, in its order.
	/// </summary>
	private static readonly string[] TEXT_KEYS = { "ET_BUFF_WARNING_BEAUTY", "ET_BUFF_WARNING_IQ", "ET_BUFF_WARNING_STYLE", "ET_BUFF_WARNING_ENERGY", "ET_BUFF_WARNING_ENERGY_FULL" };

	public GameObject hint;
	public UILabel label;

	public void ShowHint(E_Type a_type)
	{
		label.text = Singleton<FCLocalization>.instance.GetStr(TEXT_KEYS[(int)a_type]);
		hint.SetActive(true);
		CancelInvoke("HideHint");
		Invoke("HideHint", SHOW_SECONDS);
	}

	public void HideHint()
	{
		hint.SetActive(false);
	}
}
