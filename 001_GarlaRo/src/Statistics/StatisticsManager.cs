using UnityEngine;

/// <summary>
/// Tracks the game's statistics events; testers are not tracked.
/// </summary>
public class StatisticsManager : ResourceSingletonBehaviour<StatisticsManager>
{
	public bool isTracking { get; private set; } = true;

	public void StopTracking()
	{
		isTracking = false;
	}

	/// <summary>
	/// Reports one event to the log, while tracking.
	/// </summary>
	public void Track(string a_event)
	{
		if (isTracking)
		{
			Debug.Log("[Statistics] " + a_event);
		}
	}
}
