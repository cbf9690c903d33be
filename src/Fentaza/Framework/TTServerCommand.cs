using System;
using System.Net;
using System.Text;
using LitJson;
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	/// <summary>
	/// A command that makes one request to the company's server as the logged-in player (with the headers the
	/// leaderboard commands send), kept alive until the answer: a 200 answer's JSON goes to onSuccess, anything else
	/// (another status, or no answer) to onFailure with its message. A request made from a callback keeps the command
	/// alive until its own answer.
	/// </summary>
	public abstract class TTServerCommand : Command
	{
		[Inject]
		public IAuthenticationToken token { get; set; }

		int pending;

		protected void Request(TThttpMethod method, string path, object body, Action<JsonData> onSuccess, Action<string> onFailure)
		{
			Retain();
			pending++;
			var restService = injectionBinder.GetInstance<ITTRestService>();
			restService.SetRequest(new Uri(FentazaPlatformSettings.SERVER_URL + path), method, (HttpStatusCode statusCode, string responseText) =>
			{
				if (statusCode == HttpStatusCode.OK)
					onSuccess(JsonMapper.ToObject(responseText));
				else
				{
					TTDebug.LogWarning("[Server] " + method + " " + path + " : " + statusCode + "-" + responseText);
					onFailure(responseText);
				}
				if (--pending == 0) Release();
			}, errorMessage =>
			{
				onFailure(errorMessage);
				if (--pending == 0) Release();
			});
			restService.SetHeader("Authorization", "Bearer " + token.membershipToken);
			restService.SetHeader("Language", TTLocale.Language);
			restService.SetHeader("Country", TTLocale.Country);
			restService.SetHeader("Device-ID", DeviceInfo.GetUniqueID());
			if (body != null)
			{
				restService.SetHeader("Content-Type", "application/json");
				restService.RawData = Encoding.UTF8.GetBytes(JsonMapper.ToJson(body));
			}
			restService.Send();
		}
	}
}
