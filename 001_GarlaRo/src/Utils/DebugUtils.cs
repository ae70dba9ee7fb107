using System;
using UnityEngine;

/// <summary>
/// Reporting of faults.
/// </summary>
public static class DebugUtils
{
	public static void LogException(string a_message)
	{
		Debug.LogException(new Exception(a_message));
	}
}
