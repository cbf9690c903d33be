/*
 * Records where the current session came from by listening for clicks on native notifications
 * through FentazaSDK, and wraps the scheduling and cancelling of local notifications. Initialize
 * must run first: it subscribes the click handler and resets NotificationSource to
 * "session_source_normal". A later click sets NotificationSource to the notification's "source"
 * data entry, or back to the normal value when that entry is absent.
 */
using System.Collections.Generic;
using Fentaza.Framework;

/// <summary>
/// Notification.
/// </summary>
public static class Notification {

    #region Properties

    public static string NotificationSource { get; private set; }

    #endregion

    #region Methods

    private static void OnNativeNotificationClickedEvent (Dictionary<string, string> data) {
        string source;
        if (data.TryGetValue ("source", out source)) {
            NotificationSource = source;
        } else {
            NotificationSource = "session_source_normal";
        }
    }

    public static void Initialize () {
        // Removing the handler before adding it keeps repeated Initialize calls from subscribing
        // it twice.
        FentazaSDK.Notification.OnNativeNotificationClickedEvent -= OnNativeNotificationClickedEvent;
        FentazaSDK.Notification.OnNativeNotificationClickedEvent += OnNativeNotificationClickedEvent;
        NotificationSource = "session_source_normal";
    }

    public static void CreateNotification (int id, string title, string message, float seconds, Dictionary<string, string> data = null) {
        FentazaSDK.Notification.CreateNativeNotification (id, title, message, data, true, true, true, seconds);
    }

    public static void ClearNotification () {
        FentazaSDK.Notification.CancelAllScheduledNativeNotification ();
    }
    #endregion
}
