using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the engine's frame and application messages on as events, and runs single calls once on
/// the next frame.
/// </summary>
public class EventDispatcher : SingletonBehaviour<EventDispatcher>
{
	public static bool appQuitting { get; private set; }

	public event Action OnUpdate;
	public event Action OnLevelLoaded;
	public event Action OnAppQuit;
	public event Action<bool> OnAppPaused;

	private List<Action> mSingleCalls = new List<Action>();

	/// <summary>
	/// Calls the action once on the next frame; an action already waiting is not added again. The
	/// flag is the callers' (true from the game-wide inbox and resource unloader, false from a
	/// scene's objects); nothing here depends on it.
	/// </summary>
	public void AddSingleCall(Action a_call, bool a_gameWide = true)
	{
		if (mSingleCalls.Contains(a_call))
		{
			return;
		}
		mSingleCalls.Add(a_call);
	}

	private void Update()
	{
		if (mSingleCalls.Count > 0)
		{
			Action[] calls = mSingleCalls.ToArray();
			mSingleCalls.Clear();
			for (int i = 0; i < calls.Length; i++)
			{
				calls[i]();
			}
		}
		SaveCalls.Call(OnUpdate);
	}

	private void OnLevelWasLoaded(int a_level)
	{
		SaveCalls.Call(OnLevelLoaded);
	}

	private void OnApplicationPause(bool a_paused)
	{
		SaveCalls.Call(OnAppPaused, a_paused);
	}

	private void OnApplicationQuit()
	{
		appQuitting = true;
		SaveCalls.Call(OnAppQuit);
	}
}
