// Stand-in for the Android local-notifications plug-in: no device here, so the scheduled reminders are
// printed and kept.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications {
	public enum NotificationIcon { Message }

	public static class NotificationManager {
		public static readonly List<string> scheduled = new List<string>();

		public static void CancelAll() {
			scheduled.Clear();
			Console.WriteLine("[reminders] all cancelled");
		}

		public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon, bool option) {
			string reminder = "in " + delay.TotalDays + " days: " + title + ": " + message;
			scheduled.Add(reminder);
			Console.WriteLine("[reminder] " + reminder);
		}
	}
}
