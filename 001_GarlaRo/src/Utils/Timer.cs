using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delayed and repeating calls, driven by the frames through EventDispatcher.OnUpdate.
/// </summary>
public class Timer : Singleton<Timer>
{
	private class Entry
	{
		public Action call;
		public float time;
		public float period;
	}

	private List<Entry> mEntries = new List<Entry>();
	private EventDispatcher mDispatcher;

	public Timer()
	{
		Listen();
	}

	public void AddDelayCall(Action a_call, float a_delay)
	{
		Listen();
		mEntries.Add(new Entry { call = a_call, time = Time.time + a_delay, period = 0f });
	}

	/// <summary>
	/// Calls the action every period seconds until it is removed.
	/// </summary>
	public void AddTickTimer(Action a_call, float a_period)
	{
		Listen();
		mEntries.Add(new Entry { call = a_call, time = Time.time + a_period, period = a_period });
	}

	/// <summary>
	/// Follows the dispatcher of the running engine: the host's engine reset makes a new one.
	/// </summary>
	private void Listen()
	{
		if (mDispatcher == null)
		{
			mDispatcher = SingletonBehaviour<EventDispatcher>.instance;
			mDispatcher.OnUpdate += OnUpdate;
		}
	}

	public void Remove(Action a_call)
	{
		mEntries.RemoveAll(e => e.call == a_call);
	}

	private void OnUpdate()
	{
		Entry[] entries = mEntries.ToArray();
		for (int i = 0; i < entries.Length; i++)
		{
			Entry e = entries[i];
			if (e.time > Time.time || !mEntries.Contains(e))
			{
				continue;
			}
			if (e.period > 0f)
			{
				e.time += e.period;
			}
			else
			{
				mEntries.Remove(e);
			}
			e.call();
		}
	}
}
