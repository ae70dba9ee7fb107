// Stand-in for the AdColony SDK (class AdColony): a rewarded (V4VC) video of a configured zone is
// available while none plays; shown, it starts on the next frame and finishes VIDEO_FRAMES frames
// later, watched unless the test set failNextVideo. Every call is written to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdColony : MonoBehaviour
{
	public delegate void VideoStartedDelegate();

	public delegate void VideoFinishedDelegate(bool ad_shown);

	/// <summary>Frames a video plays.</summary>
	public const int VIDEO_FRAMES = 5;

	public static VideoStartedDelegate OnVideoStarted;

	public static VideoFinishedDelegate OnVideoFinished;

	/// <summary>Stand-in only: a test sets it to make the next video end unwatched.</summary>
	public static bool failNextVideo;

	private static readonly HashSet<string> sZones = new HashSet<string>();
	private static AdColony sPlaying;
	private int mFrames;

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		sZones.Clear();
		sZones.UnionWith(zone_ids);
		Debug.Log("AdColony: Configure " + app_version + " " + app_id + " zones " + string.Join(",", zone_ids));
	}

	public static void SetCustomID(string custom_id)
	{
		Debug.Log("AdColony: SetCustomID " + custom_id);
	}

	public static bool IsV4VCAvailable(string zone_id)
	{
		return sZones.Contains(zone_id) && sPlaying == null;
	}

	public static bool ShowV4VC(bool popup_result, string zone_id)
	{
		bool available = IsV4VCAvailable(zone_id);
		Debug.Log("AdColony: ShowV4VC " + zone_id + " popup " + popup_result + (available ? "" : ": not available"));
		if (available)
		{
			GameObject go = new GameObject("AdColony video");
			DontDestroyOnLoad(go);
			sPlaying = go.AddComponent<AdColony>();
		}
		return available;
	}

	private void Start()
	{
		if (OnVideoStarted != null)
		{
			OnVideoStarted();
		}
	}

	private void Update()
	{
		if (++mFrames < VIDEO_FRAMES)
		{
			return;
		}
		bool shown = !failNextVideo;
		failNextVideo = false;
		sPlaying = null;
		Destroy(gameObject);
		Debug.Log("AdColony: video finished, shown " + shown);
		if (OnVideoFinished != null)
		{
			OnVideoFinished(shown);
		}
	}
}
