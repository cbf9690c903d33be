/*
 * Android version of ITTNativeNotification that forwards scheduling and cancelling to the static
 * NativeNotification API and relays notification clicks. Init must run before any click can
 * arrive. It creates a NativeNotificationAgent object and subscribes to the agent's static click
 * event. CleanUp unsubscribes from that event again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Fentaza.Framework {
	public class TTAndroidNativeNotification : ITTNativeNotification {
		#region ITTNativeNotification implementation

		public event NativeNotificationHandler OnNotificationClicked;

		public void Init (GameObject caller) {
			// Each call to Init adds another agent GameObject to the scene.
			new GameObject ().AddComponent<NativeNotificationAgent> ();
			NativeNotificationAgent.OnNotificationClicked += NotificationClicked;
		}

		public void CleanUp () {
			NativeNotificationAgent.OnNotificationClicked -= NotificationClicked;
		}

		public void CreateNotification (int id, string title, string text, Dictionary<string, string> data, bool enableLight, bool enableSound, bool enableVibrate, float delay) {
			// The three null arguments and the transparent colour are fixed; the caller controls
			// only the id, title, text, data, the light, sound and vibrate toggles, and the delay.
			NativeNotification.CreateNotification (id, null, null, title, text, data, enableLight, new Color (0f, 0f, 0f, 0f), enableSound, null, enableVibrate, delay);
			
			TTDebug.Log ("Create Notification");
		}

		public void CancelScheduledNotification (int id) {
			NativeNotification.CancelScheduledNotification (id);
			
			TTDebug.Log ("Cancel Scheduled Notification");
		}

		public void CancelAllScheduledNotification () {
			NativeNotification.CancelAllScheduledNotifications ();
			
			TTDebug.Log ("Cancel All Scheduled Notification");
		}
		#endregion


		void NotificationClicked (Dictionary<string, string> notificationData) {
			TTDebug.Log ("On Notification Clicked");
			// With no subscribers, the click data is dropped instead of raising on a null event.
			if (OnNotificationClicked != null) {
				OnNotificationClicked (notificationData);
			}
		}
	}
}
