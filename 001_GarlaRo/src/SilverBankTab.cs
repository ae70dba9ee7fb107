/*
 * A bank tab that reports itself as not the gold tab.
 */
using UnityEngine;

public class SilverBankTab : BankTab
{
	protected override bool isGoldTab
	{
		get { return false; }
	}
}
