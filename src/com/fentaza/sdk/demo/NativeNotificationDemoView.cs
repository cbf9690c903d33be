/*
 * Demo screen for local native notifications through the Fentaza SDK. Render draws buttons that
 * create an immediate notification with id 1 or a delayed one with id 2, cancel id 2, cancel all
 * scheduled ones, and return to the main view. OnEnter adds OnNotificationClicked to the SDK's
 * click event and OnExit removes it, so the handler runs only while this view is active. The
 * handler writes notificationMessage, which Render shows on its next call.
 */
using System.Collections.Generic;
using com.fentaza.sdk.demo;
using UnityEngine;

namespace com.fentaza.sdk.demo
{
public class NativeNotificationDemoView : BaseDemoView
{
	string notificationMessage = string.Empty;

	public NativeNotificationDemoView () : base( DemoViewType.LocalNativeNotification )
	{
	}

	public override void Render ()
	{
		// The label font follows screen height and is cast down to int: 1080 × 0.02 = 21.6 becomes
		// 21.
		GUI.skin.label.fontSize = (int)( Screen.height * 0.02f );

		if ( GUILayout.Button ( "Create Standard Native Local Notification", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			CreateStandardNotification ();
		}

		if ( GUILayout.Button ( "Create Scheduled Native Local Notification", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			CreateScheduledNotification ();
		}

		GUILayout.Label ( "Notification Message : " + notificationMessage );

		GUILayout.Space ( 20 );

		if ( GUILayout.Button ( "Cancel Scheduled Native Local Notification", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			CancelScheduledNotification ();
		}

		if ( GUILayout.Button ( "Cancel All Scheduled Native Local Notification", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			CancelAllScheduledNotification ();
		}

		GUILayout.Space ( 20 );

		if ( GUILayout.Button ( "Goto Main", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			GotoMain ();
		}
	}

	void CreateStandardNotification ()
	{
		int notificationId = 1;
		string message = "Fentaza SDK";
		string displayMsg = "U got a STANDARD notification!";

		// The "notification" key must be present because OnNotificationClicked reads it with the
		// dictionary indexer, which throws when a key is missing.
		Dictionary<string, string> notificationData = new Dictionary<string, string> ()
		{
			{ "notification", "STANDARD" }
		};

		bool showVibrate = true;
		bool shouldSound = true;
		bool shouldOverdrive = true;
		float triggerWhenTimeIsOver = 0;

		Fentaza.Framework.FentazaSDK.Notification.CreateNativeNotification ( notificationId, message, displayMsg, notificationData, showVibrate, shouldSound, shouldOverdrive, triggerWhenTimeIsOver );
	}

	void CreateScheduledNotification ()
	{
		int notificationId = 2;
		string message = "Fentaza SDK";
		string displayMsg = "A DELAYED notification!";

		Dictionary<string, string> notificationData = new Dictionary<string, string> ()
		{
			{ "notification", "DELAYED" }
		};

		bool showVibrate = true;
		bool shouldSound = true;
		bool shouldOverdrive = true;
		// Differs from the standard notification only in id, texts and this trigger value of 1
		// instead of 0.
		float triggerWhenTimeIsOver = 1f;

		Fentaza.Framework.FentazaSDK.Notification.CreateNativeNotification ( notificationId, message, displayMsg, notificationData, showVibrate, shouldSound, shouldOverdrive, triggerWhenTimeIsOver );
	}

	void CancelScheduledNotification ()
	{
		// Must match the id used in CreateScheduledNotification to cancel that notification; the
		// notification with id 1 is not touched.
		int notificationId = 2;

		Fentaza.Framework.FentazaSDK.Notification.CancelScheduledNativeNotification( notificationId );
	}

	void CancelAllScheduledNotification ()
	{
		Fentaza.Framework.FentazaSDK.Notification.CancelAllScheduledNativeNotification();
	}

	void GotoMain ()
	{
		DemoViewManager.Instance.ChangeView ( DemoViewType.Main );
	}

	public override void OnEnter ()
	{
		// Each OnEnter must be paired with an OnExit: entering twice without leaving would add the
		// same handler twice, and it would then run twice per click.
		Fentaza.Framework.FentazaSDK.Notification.OnNativeNotificationClickedEvent += OnNotificationClicked;
	}

	public override void OnExit ()
	{
		Fentaza.Framework.FentazaSDK.Notification.OnNativeNotificationClickedEvent -= OnNotificationClicked;
	}

	void OnNotificationClicked ( Dictionary<string, string> userData )
	{
		string msg = string.Format ( "On Native Notification Clicked : {0}", userData[ "notification" ] );
		notificationMessage = msg;
	}
}
}
