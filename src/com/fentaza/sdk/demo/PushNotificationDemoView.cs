/*
 * Demo screen that forwards its Register and Unregister buttons directly to the Fentaza SDK's push
 * notification API and keeps no state of its own. OnEnter and OnExit are empty because this view
 * subscribes to no SDK events.
 */
using com.fentaza.sdk.demo;
using UnityEngine;

namespace com.fentaza.sdk.demo
{
public class PushNotificationDemoView : BaseDemoView {

	public PushNotificationDemoView () : base( DemoViewType.PushNotification )
	{
	}

	public override void Render ()
	{
		// The label font size follows screen height: 1080 × 0.02 = 21.6, truncated to 21.
		GUI.skin.label.fontSize = (int)( Screen.height * 0.02f );

		if ( GUILayout.Button ( "Register Push Notification", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			RegisterPushNotification ();
		}

		if ( GUILayout.Button ( "Unregister Push Notification", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			UnregisterPushNotification ();
		}

		GUILayout.Space ( 20 );

		if ( GUILayout.Button ( "Goto Main", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			GotoMain ();
		}
	}

	void RegisterPushNotification ()
	{
		Fentaza.Framework.FentazaSDK.PushNotification.RegisterPushNotification();
	}

	void UnregisterPushNotification ()
	{
		Fentaza.Framework.FentazaSDK.PushNotification.UnregisterPushNotification();
	}

	void GotoMain ()
	{
		DemoViewManager.Instance.ChangeView ( DemoViewType.Main );
	}

	public override void OnEnter ()
	{
	}

	public override void OnExit ()
	{
	}
}
}
