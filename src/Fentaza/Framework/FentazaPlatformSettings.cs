namespace Fentaza.Framework
{
	public static class FentazaPlatformSettings
	{
		public const string GAME_DEFAULT_COUNTRY = "US";

		public const string GAME_DEFAULT_LANGUAGE = "english";

		public const bool ENABLE_TOAST_CLICK = true;

		public const float TOAST_TIMEOUT_SECOND = 2f;

		public const string GAME_PHOTO = "";

		// The company's REST server; FENTAZA_SERVER points runs and tests at another (the host's stand-in).
		public static string SERVER_URL
		{
			get { return System.Environment.GetEnvironmentVariable("FENTAZA_SERVER") ?? "https://api4.leaderboards.example"; }
		}
	}
}
