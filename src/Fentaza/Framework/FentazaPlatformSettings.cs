namespace Fentaza.Framework
{
	public static class FentazaPlatformSettings
	{
		public const string GAME_DEFAULT_COUNTRY = "US";

		public const string GAME_DEFAULT_LANGUAGE = "english";

		public const bool ENABLE_TOAST_CLICK = true;

		public const float TOAST_TIMEOUT_SECOND = 2f;

		public const string GAME_PHOTO = "";
	}
}
