// Stands in for the Facebook SDK (Facebook.Unity): a signed-out player; every Graph API call answers on the next frame with an error result.
using System;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get { return null; } }

		public string UserId { get; private set; }
	}

	public static partial class FB
	{
		private class Result : IResult
		{
			public string Error { get; set; }
			public bool Cancelled { get { return false; } }
			public string RawResult { get { return null; } }
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback)
		{
			Action answer = null;
			answer = () =>
			{
				Engine.OnFrame -= answer;
				if (callback != null)
				{
					callback(new Result { Error = "Not logged in: no access token for " + method + " " + query });
				}
			};
			Engine.OnFrame += answer;
		}
	}
}
