// Stand-in for Unity's local notifications (UnityEngine.iOS): the device shows nothing, and
// scheduling or cancelling keeps nothing.
using System;

namespace UnityEngine.iOS
{
	public class LocalNotification
	{
		public DateTime fireDate { get; set; }

		public string alertBody { get; set; }
	}

	public static class NotificationServices
	{
		public static void ScheduleLocalNotification(LocalNotification notification)
		{
		}

		public static void CancelAllLocalNotifications()
		{
		}
	}
}
