// Stands in for the Facebook SDK for Unity (Facebook.Unity): the player is never signed in, so log-in is cancelled and Graph calls answer with an error.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET,
		POST
	}

	public interface IResult
	{
		bool Cancelled { get; }
		string Error { get; }
		string RawResult { get; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; private set; }

		public string UserId { get; private set; }
	}

	public static class FB
	{
		class Result : IResult
		{
			public bool Cancelled { get; set; }
			public string Error { get; set; }
			public string RawResult { get; set; }
		}

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(Action onInitComplete)
		{
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<IResult> callback)
		{
			callback(new Result { Cancelled = true });
		}

		public static void API(string query, HttpMethod method, Action<IResult> callback)
		{
			callback(new Result { Error = "Not logged in" });
		}
	}
}
