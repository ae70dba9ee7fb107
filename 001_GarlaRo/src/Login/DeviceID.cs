using System;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The device's id that the login sends as push_id.
/// </summary>
public class DeviceID
{
	public Action onLoadComplete;

	public DeviceID()
	{
		id = new JSONData(SystemInfo.deviceUniqueIdentifier);
		loaded = true;
	}

	public JSONNode id { get; private set; }

	public bool loaded { get; private set; }
}
