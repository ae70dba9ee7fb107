using System;
using System.Collections.Generic;

/// <summary>
/// Searches in arrays and shuffles lists.
/// </summary>
public static class ArrayHelper
{
	public static bool Exists<T>(T[] a_array, T a_value)
	{
		return Array.IndexOf(a_array, a_value) >= 0;
	}

	/// <summary>
	/// Puts the list in a random order.
	/// </summary>
	public static void Shuffle<T>(IList<T> a_list)
	{
		for (int i = a_list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T value = a_list[i];
			a_list[i] = a_list[j];
			a_list[j] = value;
		}
	}
}
