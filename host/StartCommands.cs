using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
	// The app sent to the background and back, as the OS does it: `pause` (prints the notifications then scheduled) and `resume`; `notification ID` taps a scheduled notification.
	public static partial class Commands
	{
		static readonly bool startCommands = Add("pause", Pause) && Add("resume", Resume) && Add("notification", TapNotification);

		static string Pause(string arg)
		{
			Engine.Pause(true);
			StringBuilder b = new StringBuilder("paused");
			foreach (NativeNotification.Scheduled n in NativeNotification.scheduled)
				b.Append("\nnotification ").Append(n.id).Append(" in ").Append(n.delay.ToString("0", CultureInfo.InvariantCulture)).Append(" s: ").Append(n.title).Append(" / ").Append(n.text);
			return b.ToString();
		}

		static string Resume(string arg)
		{
			Engine.Pause(false);
			return "resumed; notifications scheduled: " + NativeNotification.scheduled.Count;
		}

		// The player taps notification ID (scheduled and not cancelled): the plug-in hands its data to the app.
		static string TapNotification(string arg)
		{
			NativeNotification.Scheduled n = NativeNotification.scheduled.Find(s => s.id.ToString(CultureInfo.InvariantCulture) == arg);
			if (n == null) return "no notification " + arg;
			if (NativeNotificationAgent.OnNotificationClicked != null) NativeNotificationAgent.OnNotificationClicked(n.data);
			return "tapped notification " + arg;
		}
	}
}
