/*
 * Groups constant string keys under Parsers, each equal to its own field name, so every lookup
 * uses the same spelling.
 */
namespace Fentaza.Framework
{
	public static class TTStringKeys
	{
		public static class Parsers
		{
			public const string category = "category";
			public const string title = "title";
			public const string description = "description";
			public const string imageURL = "imageURL";
			public const string notificationItemsInfo = "notificationItemsInfo";
		}
	}
}
