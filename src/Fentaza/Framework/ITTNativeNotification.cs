/*
 * Declares local notification handling. Init takes a Unity GameObject. CreateNotification takes an
 * integer id, a title, text, string-to-string data, light, sound and vibration flags, and a float
 * delay. Cancellation works by id or for all notifications at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Framework
{
    public delegate void NativeNotificationHandler(Dictionary<string, string> userData);

    public interface ITTNativeNotification
    {
        /// <summary>
        /// Handlers receive the notification's string-to-string user data.
        /// </summary>
        event NativeNotificationHandler OnNotificationClicked;

        void Init(GameObject caller);

        void CleanUp();

        void CreateNotification(int id, string title, string text, Dictionary<string, string> data, bool enableLight, bool enableSound, bool enableVibrate, float delay);

        void CancelScheduledNotification(int id);

        void CancelAllScheduledNotification();
    }
}
