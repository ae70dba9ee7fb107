using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sets the engine's background loading priority from the priorities that parts of the game ask
/// for under their labels: the highest asked for, else Normal.
/// </summary>
public class ThreadPriorityWrapper
{
	private Dictionary<string, ThreadPriority> mPriorities = new Dictionary<string, ThreadPriority>();

	public void SetPriorty(string a_label, ThreadPriority a_priority)
	{
		mPriorities[a_label] = a_priority;
		Apply();
	}

	/// <summary>
	/// A strict removal of a label that asked for nothing is an error.
	/// </summary>
	public void RemovePriority(string a_label, bool a_strict)
	{
		if (!mPriorities.Remove(a_label) && a_strict)
		{
			Debug.LogError("[ThreadPriorityWrapper] no priority for " + a_label);
		}
		Apply();
	}

	private void Apply()
	{
		Application.backgroundLoadingPriority = mPriorities.Count == 0 ? ThreadPriority.Normal : mPriorities.Values.Max();
	}
}
