using UnityEngine;
using System.Collections.Generic;

/* Attach this script to a GameObject in any scene to listen for notifications. This will run in the background.*/
public class NativeNotificationListener : MonoBehaviour
{
    public bool debug = true; //if true then write to console the notification data

    private static bool _instanceFound = false;
    /// <summary>
    /// _instanceFound is static so RetainGameObject can tell whether an earlier listener already
    /// exists across scene loads.
    /// </summary>
    void Awake()
    {
        //make sure Unity object doesn't get destoyed on load of new scenes
        NativeNotificationAgent.RetainGameObject(ref _instanceFound, gameObject);
    }

    #region Event_Subscriptions
    /// <summary>
    /// Subscription follows enable state, so a disabled listener receives no taps and leaves no
    /// stale handler.
    /// </summary>
    void OnEnable()
    {
        // when this script is activated then subscribe to events
        NativeNotificationAgent.OnNotificationClicked += OnNotificationClicked;
    }

    // when this script is disabled then unsubscribe to events
    void OnDisable()
    {
        NativeNotificationAgent.OnNotificationClicked -= OnNotificationClicked;
    }
    #endregion

    #region Event_Handlers
    // called when a notification has been clicked
    void OnNotificationClicked(Dictionary<string, string> notification)
    {
        if (debug)
        {
            Debug.Log(this.GetType().ToString() + "::OnNotificationClicked fired. notification.fields -> " + notification.Count);
            // loop through all keys in the dictionary and print the values
            List<string> tkeys = new List<string>(notification.Keys);
            for (int i = 0; i < tkeys.Count; i++)
            {
                string templateItemKey = tkeys[i];
                // Null keys and values are skipped rather than logged.
                if (templateItemKey != null)
                {
                    string templateItemVal = notification[templateItemKey];
                    if (templateItemVal != null)
                        Debug.Log("notification[\"" + templateItemKey + "\"] -> " + templateItemVal);
                }
            }
         
        }
    }
    #endregion

}
