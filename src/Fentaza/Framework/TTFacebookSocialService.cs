/*
 * Social service on the Facebook Unity SDK: Init and Login wrap FB calls and report back through
 * the model's flag and two injected signals, while logout, posting, sharing and friend lookups do
 * no network work and answer at once.
 */
using System;
using Facebook.Unity;
using strange.extensions.signal.impl;

namespace Fentaza.Framework
{
	public class SocialLoginSuccessSignal : Signal
	{
	}

	public class SocialLoginFailSignal : Signal
	{
	}

	public class TTFacebookSocialModel : ISocialModel
	{
		public bool IsInitialized { get; set; }

		public bool IsLoggedIn
		{
			// Asks the SDK on every read instead of storing a flag, so it always follows the SDK's
			// own login state.
			get { return FB.IsLoggedIn; }
		}

		public string AccessToken
		{
			get { return null; }
		}
	}

	public class TTFacebookSocialService : ISocialService
	{
		[Inject]
		public SocialLoginSuccessSignal loginSuccessSignal { get; set; }

		[Inject]
		public SocialLoginFailSignal loginFailSignal { get; set; }

		public ISocialModel model { get; set; }

		public TTFacebookSocialService()
		{
			// Created in the constructor so model can be used before Init; Init casts it back to
			// this type, so assigning a different ISocialModel would make that cast throw.
			model = new TTFacebookSocialModel();
		}

		public void Init(Action OnInitCompleted)
		{
			FB.Init(() =>
			{
				((TTFacebookSocialModel)model).IsInitialized = true;
				if (OnInitCompleted != null)
					OnInitCompleted();
			});
		}

		public void Login()
		{
			// Success is judged by FB.IsLoggedIn after the callback, not by the result, so a
			// cancelled or failed dialog dispatches the fail signal.
			FB.LogInWithReadPermissions(new[] { "public_profile", "user_friends" }, result =>
			{
				if (FB.IsLoggedIn)
					loginSuccessSignal.Dispatch();
				else
					loginFailSignal.Dispatch();
			});
		}

		public void Logout()
		{
		}

		public void Post(string message)
		{
		}

		public void PostImageWithDialog(string message, string imageURL)
		{
		}

		public void Share(string facebookID, string title, string link, string photoURL, string message, Action<bool> callback)
		{
			// Reports only whether the player is logged in; nothing is shared.
			callback(model.IsLoggedIn);
		}

		public void GetFriendsUserIDs(Action<string[]> callback)
		{
			callback(new string[0]);
		}

		public void GetFriends(string socialUserIDs, Action<TTPlayerModel[]> callback)
		{
			callback(new TTPlayerModel[0]);
		}
	}
}
