using System;
using SimpleJSON;

/// <summary>
/// An id of this run of the game on this device.
/// </summary>
public static class DeviceSessionID
{
	private const string KEY = "device_session_id";

	private static string sValue;

	public static string GetValue()
	{
		if (sValue == null)
		{
			sValue = Guid.NewGuid().ToString("N");
		}
		return sValue;
	}

	public static void AddToJSON(JSONClass a_json)
	{
		a_json[KEY] = GetValue();
	}
}
