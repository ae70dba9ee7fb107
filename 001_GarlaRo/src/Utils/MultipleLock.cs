using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of named locks; OnUnlocked is raised when the last one is released.
/// </summary>
public class MultipleLock
{
	private HashSet<string> mLocks = new HashSet<string>();

	public event Action OnUnlocked;

	public bool locked
	{
		get { return mLocks.Count > 0; }
	}

	/// <summary>
	/// A strict lock that is taken already is an error.
	/// </summary>
	public void Lock(string a_mark, bool a_strict)
	{
		if (!mLocks.Add(a_mark) && a_strict)
		{
			Debug.LogError("[MultipleLock] already locked: " + a_mark);
		}
	}

	/// <summary>
	/// A strict unlock of a lock that is not taken is an error.
	/// </summary>
	public void Unlock(string a_mark, bool a_strict)
	{
		if (!mLocks.Remove(a_mark))
		{
			if (a_strict)
			{
				Debug.LogError("[MultipleLock] not locked: " + a_mark);
			}
			return;
		}
		if (mLocks.Count == 0)
		{
			SaveCalls.Call(OnUnlocked);
		}
	}

	public void Reset()
	{
		mLocks.Clear();
	}
}
