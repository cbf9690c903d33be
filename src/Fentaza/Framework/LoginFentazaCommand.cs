using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using LitJson;
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	/// <summary>
	/// Signs in with an e-mail at the company's server: keeps the token and the player's profile, marks the SDK as logged
	/// in and sends LoginSuccessSignal; the callback gets the result.
	/// </summary>
	public class LoginFentazaCommand : Command
	{
		[Inject]
		public IAuthenticationToken token { get; set; }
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
			Retain();
			var body = new Dictionary<string, object>();
			body.Add("email", email);
			var restService = injectionBinder.GetInstance<ITTRestService>();
			restService.SetRequest(new Uri(FentazaPlatformSettings.SERVER_URL + "/api/player/login"), TThttpMethod.Post, OnRequestComplete, OnError);
			restService.SetHeader("Content-Type", "application/json");
			restService.SetHeader("Device-ID", DeviceInfo.GetUniqueID());
			restService.SetHeader("Language", TTLocale.Language);
			restService.SetHeader("Country", TTLocale.Country);
			restService.RawData = Encoding.UTF8.GetBytes(JsonMapper.ToJson(body));
			restService.Send();
		}

		void OnRequestComplete(HttpStatusCode statusCode, string responseText)
		{
			if (statusCode != HttpStatusCode.OK)
			{
				OnError(statusCode + "-" + responseText);
				return;
			}
			JsonData answer = JsonMapper.ToObject(responseText);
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
			Release();
		}

		void OnError(string errorMessage)
		{
			TTDebug.LogWarning("[Login] Cannot login! : " + errorMessage);
			callback(false);
			Release();
		}
	}
}
