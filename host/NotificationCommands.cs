using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// A tap on a notification the game scheduled while in the background (`notification ID`): the plug-in reports the click with the
	// notification's data and the OS brings the app back.
	public static partial class Commands
	{
		static readonly bool notificationCommands = Add("notification", TapNotification);

		static string TapNotification(string arg)
		{
			NativeNotification.Scheduled n = NativeNotification.scheduled.Find(s => s.id.ToString() == arg);
			if (n == null) return "no scheduled notification " + arg;
			if (NativeNotificationAgent.OnNotificationClicked != null) NativeNotificationAgent.OnNotificationClicked(n.data ?? new Dictionary<string, string>());
			Engine.Pause(false);
			return "tapped notification " + n.id + ": " + n.title + " / " + n.text + "\nsession source: " + Notification.NotificationSource;
		}
	}
}
