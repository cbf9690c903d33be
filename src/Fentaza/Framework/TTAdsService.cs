/*
 * Ad service over AdNetwork: all ad kinds share one readiness check, and Show's completion
 * callback is turned into this class's close and complete events, while Init and caching do
 * nothing.
 */
using System;

namespace Fentaza.Framework
{
	public class TTAdsService : IAdsService
	{
		public event Action didCloseInterstitial;
		public event Action didClickInterstitial;
		public event Action didCloseBanner;
		public event Action didCompleteVideo;
		public event Action didCloseVideo;

		bool isBannerShown;

		public void Init()
		{
		}

		public void CacheInterstitialAds()
		{
		}

		public void CacheVideoAds()
		{
		}

		public void ShowBannerAds()
		{
			// A banner counts as shown only if the network was ready; DestroyBannerAds raises
			// didCloseBanner only in that case, and once per show.
			isBannerShown = AdNetwork.IsReady();
		}

		public void ShowInterstitialAds()
		{
			AdNetwork.Show(completed => Raise(didCloseInterstitial));
		}

		// A video that played to its end reports complete before close.
		public void ShowVideoAds()
		{
			AdNetwork.Show(completed =>
			{
				if (completed)
					Raise(didCompleteVideo);
				Raise(didCloseVideo);
			});
		}

		public void DestroyBannerAds()
		{
			if (isBannerShown)
			{
				isBannerShown = false;
				Raise(didCloseBanner);
			}
		}

		public void DestroyInterstitialAds()
		{
		}

		public bool CheckInterstitialAds()
		{
			return AdNetwork.IsReady();
		}

		public bool CheckVideoAds()
		{
			return AdNetwork.IsReady();
		}

		static void Raise(Action action)
		{
			// The event is null when nobody has subscribed, so raising it without listeners does
			// nothing.
			if (action != null)
				action();
		}
	}
}
