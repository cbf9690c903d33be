/*
 * Demo screen for the Fentaza SDK's social features: posting text, screenshots and images to
 * Facebook and inviting friends. Each post call reports back to OnPostCompleted, which logs
 * success or failure, and the invite call reports to OnInviteCompleted. The view holds no state
 * and subscribes to no events, so OnEnter and OnExit are empty.
 */
using com.fentaza.sdk.demo;
using UnityEngine;

namespace com.fentaza.sdk.demo
{
public class SocialDemoView : BaseDemoView {

	public SocialDemoView () : base( DemoViewType.SocialFeature )
	{
	}

	public override void Render ()
	{
		// While the SDK reports its own UI as shown, no button is drawn at all, Goto Main
		// included, so this view stays blank until IsFentazaShown turns false.
		if ( !Fentaza.Framework.FentazaSDK.IsFentazaShown )
		{
			if ( GUILayout.Button ( "Post Text to Facebook", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
			{
				ShowSocialPostView ();
			}

			if ( GUILayout.Button ( "Post SS to Facebook w/ Dialog", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
			{
				ShowPostScreenshotView ();
			}

			if ( GUILayout.Button ( "Post Image to Facebook w/ Dialog", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
			{
				ShowPostImageView ();
			}

			GUILayout.Space ( 20 );

			if ( GUILayout.Button ( "Post Screenshot to Facebook", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
			{
				PostScreenshot ();
			}

			if ( GUILayout.Button ( "Post Image (URL) to Facebook", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
			{
				PostImage ();
			}


			GUILayout.Space ( 20 );

			if ( GUILayout.Button ( "Invite Facebook Friend", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
			{
				ShowInviteFriendsView ();
			}

			if ( GUILayout.Button ( "Goto Main", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
			{
				GotoMain ();
			}
		}
	}

	void ShowSocialPostView ()
	{
		Fentaza.Framework.FentazaSDK.Social.ShowPostView ( "Hello World!", OnPostCompleted );
	}

	void ShowPostScreenshotView ()
	{
		Fentaza.Framework.FentazaSDK.Social.PostScreenShotWithDialog ( "SS with Dialog", OnPostCompleted );
	}

	void ShowPostImageView ()
	{

	}

	void PostScreenshot ()
	{
		Fentaza.Framework.FentazaSDK.Social.PostScreenshot ( "Test Screenshot", OnPostCompleted );
	}

	void PostImage ()
	{
		// The image comes from the GAME_PHOTO setting in FentazaPlatformSettings, which the button
		// label calls a URL.
		Fentaza.Framework.FentazaSDK.Social.PostImage ( "Test Image URL", Fentaza.Framework.FentazaPlatformSettings.GAME_PHOTO, OnPostCompleted );
	}

	void ShowInviteFriendsView ()
	{
		Fentaza.Framework.FentazaSDK.Social.ShowInviteFriendsView ( OnInviteCompleted );
	}

	void GotoMain ()
	{
		DemoViewManager.Instance.ChangeView ( DemoViewType.Main );
	}

	void OnInviteCompleted ()
	{
		Debug.Log ( "On Invite Completed" );
	}

	void OnPostCompleted ( bool isSuccess )
	{
		// The result is only logged, and no state changes here.
		string msg = isSuccess ? "Post Success" : "Post Failed";
		Debug.Log ( msg );
	}

	public override void OnEnter ()
	{
	}

	public override void OnExit ()
	{
	}
}
}
