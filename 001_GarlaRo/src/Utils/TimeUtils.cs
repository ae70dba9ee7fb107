using System;

/// <summary>
/// Time on the device's clock.
/// </summary>
public static class TimeUtils
{
	/// <summary>
	/// Seconds passed since a UTC time; negative for a time still ahead.
	/// </summary>
	public static double GetTimeDifference(DateTime a_utcTime)
	{
		return (DateTime.UtcNow - a_utcTime).TotalSeconds;
	}
}
