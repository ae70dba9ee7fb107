using UnityEngine;

namespace Gallator.Utils.System.LowMemory
{
	/// <summary>
	/// Marks in PlayerPrefs while the game is running in front; a mark left from the last launch
	/// means the game was killed there without going to the background, as when memory runs out.
	/// </summary>
	public class MemoryCrashDetector
	{
		private const string PREFS_RUNNING = "MemoryCrashDetector.running";

		public MemoryCrashDetector()
		{
			hadCrashOnPreviousLaunch = PlayerPrefs.GetInt(PREFS_RUNNING, 0) == 1;
			SetRunning(true);
		}

		public bool hadCrashOnPreviousLaunch { get; private set; }

		public void OnApplicationPause(bool a_paused)
		{
			SetRunning(!a_paused);
		}

		private void SetRunning(bool a_running)
		{
			PlayerPrefs.SetInt(PREFS_RUNNING, a_running ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
