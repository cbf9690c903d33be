// Stands in for the Google Play OBB downloader plug-in: not on Android, so no expansion files and nothing to fetch.
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return false;
	}

	public static string GetExpansionFilePath()
	{
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
	}
}
