// Stands in for the Facebook SDK's init and log-in (Facebook.Unity): the player stays signed out, so a log-in answers cancelled.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static partial class FB
	{
		private class LoginResult : IResult
		{
			public string Error { get { return null; } }
			public bool Cancelled { get { return true; } }
			public string RawResult { get { return null; } }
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

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<IResult> callback)
		{
			callback(new LoginResult());
		}
	}
}
