using UnityEngine;

namespace Utils
{
	/// <summary>
	/// A moment some seconds ahead on the realtime clock.
	/// </summary>
	public class TimeMark
	{
		private readonly float mFinishTime;

		public TimeMark(int a_secondsLeft)
		{
			mFinishTime = Time.realtimeSinceStartup + a_secondsLeft;
		}

		/// <summary>
		/// Whole seconds left, rounded up; 0 once the moment has passed.
		/// </summary>
		public int GetTimeToFinishAsInt()
		{
			return Mathf.Max(Mathf.CeilToInt(mFinishTime - Time.realtimeSinceStartup), 0);
		}
	}
}
