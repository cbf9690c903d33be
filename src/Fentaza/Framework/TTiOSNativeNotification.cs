/*
 * iOS version of ITTNativeNotification. Init attaches a listener component to the caller and loads
 * a saved int-to-string notification map from PlayerPrefs. CleanUp unsubscribes from the listener
 * and writes the map back as JSON, so Init must run before CleanUp. Scheduling and cancelling do
 * nothing in this class. Clicks reported by the listener are forwarded through
 * OnNotificationClicked.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace Fentaza.Framework {
	public class TTiOSNativeNotification : ITTNativeNotification {

		#region constants

		private const string playerPrefsKey = "notification";

		#endregion

		#region ITTNativeNotification implementation
		private iOSNativeNotificationListener listenerObject;
		/// <summary>
		/// Persisted under playerPrefsKey; loading parses its keys back with int.Parse, so each key
		/// must be stored as numeric text.
		/// </summary>
		private Dictionary<int, string> savedNotifications = new Dictionary<int, string>();
		public event NativeNotificationHandler OnNotificationClicked;

		public void Init (GameObject caller) {
			TTDebug.Log ("Init iOS Native Notification");
			
			listenerObject = caller.AddComponent<iOSNativeNotificationListener> ();
			listenerObject.OnNotificationAvailable += NotificationClicked;
			
			LoadNotificationList ();
		}

		public void CleanUp () {
			listenerObject.OnNotificationAvailable -= NotificationClicked;
			
			SaveNotificationList ();
		}

		public void CreateNotification (int id, string title, string text, Dictionary<string, string> data, bool enableLight, bool enableSound, bool enableVibrate, float delay) {
		}

		public void CancelScheduledNotification (int id) {
		}

		public void CancelAllScheduledNotification () {
		}
		#endregion

		void SaveNotificationList () {
			string json = JsonMapper.ToJson (savedNotifications);
			
			PlayerPrefs.SetString (playerPrefsKey, json);
		}
		void LoadNotificationList () {
			// Cleared first, so when no key has been saved the map is simply empty.
			savedNotifications.Clear ();
			if (PlayerPrefs.HasKey (playerPrefsKey)) {
				// Each string key must parse as an int or int.Parse throws; values are converted
				// with ToString. For example {"3":"abc"} loads as 3 mapped to "abc".
				savedNotifications = ParseJson (PlayerPrefs.GetString (playerPrefsKey))
					.ToDictionary (k => int.Parse (k.Key), k => k.Value.ToString ());
			}
		}
		void NotificationClicked (Dictionary<string, string> notificationData) {
			if (OnNotificationClicked != null) {
				OnNotificationClicked (notificationData);
			}
		}
		/// <summary>
		/// Skips tokens up to the first object start and parses that object; text containing no
		/// object yields an empty dictionary.
		/// </summary>
		Dictionary<string, object> ParseJson (string json) {
			JsonReader reader = new JsonReader (json);
			Dictionary<string, object> dictionary = new Dictionary<string, object> ();
			while (reader.Read()) {
				if (reader.Token == JsonToken.ObjectStart) {
					return ParseJsonObject (reader);
				}
			}

			return dictionary;
		}

		/// <summary>
		/// Reads tokens up to the matching ObjectEnd: a property name is remembered, and any other
		/// token's text becomes the pending value. Dictionary.Add throws if the same property name
		/// appears twice in one object.
		/// </summary>
		Dictionary<string, object> ParseJsonObject (JsonReader reader) {
			
			
			Dictionary<string, object> dictionary = new Dictionary<string, object> ();
			
			string propertyName = string.Empty;
			string value = string.Empty;
			
			while (reader.Read()) {
				// Check if we need to populate elements.
				if (reader.Token == JsonToken.ObjectEnd) {
					return dictionary;
				}
				if (reader.Token == JsonToken.ObjectStart) {
					// A nested object is parsed recursively, consuming its own ObjectEnd, and is
					// stored under the most recent property name.
					dictionary.Add (propertyName, ParseJsonObject (reader));
				} else if (reader.Token == JsonToken.PropertyName) {
					propertyName = reader.Value.ToString ();
				} else {
					value = reader.Value.ToString ();
				}
				
				// Add to the list if we're complete.
				if (propertyName != string.Empty && value != string.Empty) {
					dictionary.Add (propertyName, value);
					propertyName = string.Empty;
					value = string.Empty;
				}
			}
			
			//json has unended list
			
			return dictionary;
		}
	}
}
