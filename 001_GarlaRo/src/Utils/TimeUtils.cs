using System;
using SimpleJSON;

/// <summary>
/// Time on the device's clock, and unix timestamps (seconds since 1970, UTC).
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

	public static double GetTimeStampAsDouble()
	{
		return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;
	}

	/// <summary>
	/// The current timestamp in whole seconds, as JSON.
	/// </summary>
	public static JSONNode GetTimeStamp()
	{
		return new JSONData(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
	}

	/// <summary>
	/// The UTC time of a timestamp.
	/// </summary>
	public static DateTime FromUnixTimestamp(long a_timestamp)
	{
		return DateTime.UnixEpoch.AddSeconds(a_timestamp);
	}
}
