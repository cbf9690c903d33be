// Stands in for the ad network behind the SDK's ads service (VMax / Unity Ads): every ad is filled and a shown ad plays to its end at once, unless a test sets Fill or Complete to false.
using System;

public static class AdNetwork
{
	public static bool Fill = true;
	public static bool Complete = true;

	public static bool IsReady()
	{
		return Fill;
	}

	public static void Show(Action<bool> onClosed)
	{
		onClosed(Fill && Complete);
	}
}
