// Stand-in for Unity's local notifications (UnityEngine.iOS): the device shows nothing; the
// scheduled notifications are kept in a list that the host and tests can read.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
	public class LocalNotification
	{
		public DateTime fireDate { get; set; }

		public string alertBody { get; set; }
	}

	public static class NotificationServices
	{
		private static readonly List<LocalNotification> s_Scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications
		{
			get { return s_Scheduled.ToArray(); }
		}

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			s_Scheduled.Add(notification);
		}

		public static void CancelAllLocalNotifications()
		{
			s_Scheduled.Clear();
		}
	}
}
