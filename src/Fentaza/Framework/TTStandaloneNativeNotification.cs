/*
 * No-op ITTNativeNotification: every method returns at once and this class never raises
 * OnNotificationClicked, so callers can use the same interface where no native notifications
 * exist.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Fentaza.Framework {
	public class TTStandaloneNativeNotification : ITTNativeNotification {
		#region ITTNativeNotification implementation

		public event NativeNotificationHandler OnNotificationClicked;

		public void Init (GameObject caller) {
		}

		public void CleanUp () {
		}

		public void CreateNotification (int id, string title, string text, Dictionary<string, string> data, bool enableLight, bool enableSound, bool enableVibrate, float delay) {
		}

		public void CancelScheduledNotification (int id) {
		}

		public void CancelAllScheduledNotification () {
		}
		#endregion
	}
}
