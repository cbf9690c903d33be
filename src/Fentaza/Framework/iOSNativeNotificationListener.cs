/*
 * MonoBehaviour that calls CheckActiveLocalNotification each time the app resumes from pause;
 * TTiOSNativeNotification subscribes to its OnNotificationAvailable event to receive clicks.
 */
using UnityEngine;
using LitJson;

namespace Fentaza.Framework {
	public class iOSNativeNotificationListener : MonoBehaviour {

		#region Event

		public event NativeNotificationHandler OnNotificationAvailable;

		private void OnApplicationPause (bool isPause) {
			if (!isPause) {
				//check for active local notifications only when focused. 
				CheckActiveLocalNotification ();
			}
		}
		private void CheckActiveLocalNotification () {
		}
		#endregion
	}
}
