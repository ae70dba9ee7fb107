using System;

/// <summary>
/// Searches in arrays.
/// </summary>
public static class ArrayHelper
{
	public static bool Exists<T>(T[] a_array, T a_value)
	{
		return Array.IndexOf(a_array, a_value) >= 0;
	}
}
