using System;
using UnityEngine;

/// <summary>
/// Null-safe calls of delegates.
/// </summary>
public static class SaveCalls
{
	public static void Call(this Action a_action)
	{
		if (a_action != null)
		{
			a_action();
		}
	}

	public static void Call<T>(this Action<T> a_action, T a_param)
	{
		if (a_action != null)
		{
			a_action(a_param);
		}
	}

	public static void Call<T1, T2>(this Action<T1, T2> a_action, T1 a_param1, T2 a_param2)
	{
		if (a_action != null)
		{
			a_action(a_param1, a_param2);
		}
	}

	/// <summary>
	/// An exception of the call is logged, not passed on.
	/// </summary>
	public static void CallAndCatch<T>(Action<T> a_action, T a_param)
	{
		try
		{
			Call(a_action, a_param);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
}
