// Stands in for the Android native-notification plug-in (NativeNotification, NativeNotificationAgent): nothing is shown; scheduled and cancelled notifications are kept in lists a run can read, and a tap is OnNotificationClicked raised by whoever plays the player.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeNotification
{
	public class Scheduled
	{
		public int id;
		public string title;
		public string text;
		public Dictionary<string, string> data;
		public float delay;
	}

	public static readonly List<Scheduled> scheduled = new List<Scheduled>();
	public static readonly List<int> cancelled = new List<int>();

	public static void CreateNotification(int id, string smallIcon, string largeIcon, string title, string text, Dictionary<string, string> data, bool enableLight, Color color, bool enableSound, string sound, bool enableVibrate, float delay)
	{
		scheduled.RemoveAll(n => n.id == id);
		scheduled.Add(new Scheduled { id = id, title = title, text = text, data = data, delay = delay });
	}

	public static void CancelScheduledNotification(int id)
	{
		scheduled.RemoveAll(n => n.id == id);
		cancelled.Add(id);
	}

	public static void CancelAllScheduledNotifications()
	{
		cancelled.AddRange(scheduled.ConvertAll(n => n.id));
		scheduled.Clear();
	}
}

public class NativeNotificationAgent : MonoBehaviour
{
	public static Action<Dictionary<string, string>> OnNotificationClicked;

	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject)
	{
		if (instanceFound)
		{
			Destroy(gameObject);
			return;
		}
		instanceFound = true;
		DontDestroyOnLoad(gameObject);
	}
}
