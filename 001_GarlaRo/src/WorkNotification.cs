using System;
using UnityEngine;
using UnityEngine.iOS;

/// <summary>
/// Tells the player, while the game is in the background, when the office work is done: a local
/// notification is set for the time left when the game pauses and withdrawn when it resumes.
/// </summary>
public static class WorkNotification
{
	private const string MESSAGE_TAG = "ET_WORK_DONE_NOTIFICATION";

	private static Func<float> sTimeToWorkEnd;

	/// <summary>
	/// a_timeToWorkEnd gives the seconds left of the work, 0 when there is none.
	/// </summary>
	public static void Init(Func<float> a_timeToWorkEnd)
	{
		sTimeToWorkEnd = a_timeToWorkEnd;
		SingletonBehaviour<EventDispatcher>.instance.OnAppPaused -= OnAppPaused;
		SingletonBehaviour<EventDispatcher>.instance.OnAppPaused += OnAppPaused;
	}

	private static void OnAppPaused(bool a_paused)
	{
		NotificationServices.CancelAllLocalNotifications();
		float timeLeft = sTimeToWorkEnd();
		if (a_paused && timeLeft > 0f)
		{
			LocalNotification notification = new LocalNotification();
			notification.fireDate = DateTime.Now.AddSeconds(timeLeft);
			notification.alertBody = Singleton<FCLocalization>.instance.GetStr(MESSAGE_TAG);
			NotificationServices.ScheduleLocalNotification(notification);
		}
	}
}
