using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
	// The app sent to the background and back, as the OS does it: `pause` (prints the notifications then scheduled) and `resume`.
	public static partial class Commands
	{
		static readonly bool startCommands = Add("pause", Pause) && Add("resume", Resume);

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
	}
}
