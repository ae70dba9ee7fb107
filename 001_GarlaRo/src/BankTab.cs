using UnityEngine;

/// <summary>
/// A tab of the bank: the currency it sells, gold unless a subclass says silver.
/// </summary>
public class BankTab : MonoBehaviour
{
	protected virtual bool isGoldTab
	{
		get { return true; }
	}
}
