using System;
using System.Collections.Generic;
using LitJson;

namespace Fentaza.Framework
{
	/// <summary>
	/// Signs in with an e-mail at the company's server: keeps the token and the player's profile, marks the SDK as logged
	/// in and sends LoginSuccessSignal; the callback gets the result.
	/// </summary>
	public class LoginFentazaCommand : TTServerCommand
	{
		[Inject]
		public ITTPlayerProfile playerProfile { get; set; }
		[Inject]
		public IFentazaSDKConfig fentazaSDKConfig { get; set; }
		[Inject]
		public LoginSuccessSignal loginSuccessSignal { get; set; }
		[Inject]
		public string email { get; set; }
		[Inject]
		public Action<bool> callback { get; set; }

		public override void Execute()
		{
			Request(TThttpMethod.Post, "/api/player/login", new Dictionary<string, object> { { "email", email } }, OnLogin, error => callback(false));
		}

		void OnLogin(JsonData answer)
		{
			var player = new TTPlayerModel(answer["player"]);
			token.membershipToken = (string)answer["token"];
			playerProfile.ObjectID = player.ObjectID;
			playerProfile.Name = player.Name;
			playerProfile.Email = player.Email;
			playerProfile.PhotoURL = player.PhotoURL;
			playerProfile.Credits = (int)answer["player"]["credits"];
			((FentazaSDK)fentazaSDKConfig).LoggedIn();
			loginSuccessSignal.Dispatch();
			callback(true);
		}
	}
}
