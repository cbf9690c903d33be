/*
 * Thin wrappers that the facade exposes for ads, local notifications, push notifications and
 * social posts. Each holds the service it was built with and forwards calls to it. Its events add
 * and remove handlers directly on that service's events, so a handler registered here fires
 * whenever the service raises it. FentazaSocial adds one rule: a post is attempted only for a
 * logged-in player, and the callback is told whether it was attempted.
 */
using System;
using System.Collections.Generic;

namespace Fentaza.Framework
{
	public class FentazaAdvertisement
	{
		readonly IAdsService service;

		public FentazaAdvertisement(IAdsService service)
		{
			this.service = service;
		}

		public event Action didCloseInterstitial
		{
			add { service.didCloseInterstitial += value; }
			remove { service.didCloseInterstitial -= value; }
		}

		public event Action didClickInterstitial
		{
			add { service.didClickInterstitial += value; }
			remove { service.didClickInterstitial -= value; }
		}

		public event Action didCloseBanner
		{
			add { service.didCloseBanner += value; }
			remove { service.didCloseBanner -= value; }
		}

		public event Action didCompleteVideo
		{
			add { service.didCompleteVideo += value; }
			remove { service.didCompleteVideo -= value; }
		}

		public event Action didCloseVideo
		{
			add { service.didCloseVideo += value; }
			remove { service.didCloseVideo -= value; }
		}

		public void CacheAds(AdsType type)
		{
			// Banner has no cache call, so CacheAds with Banner, or with any other value, does
			// nothing.
			if (type == AdsType.Video)
				service.CacheVideoAds();
			else if (type == AdsType.Interstitial)
				service.CacheInterstitialAds();
		}

		public void ShowAds(AdsType type)
		{
			// Types not listed are ignored without error.
			switch (type)
			{
				case AdsType.Video:
					service.ShowVideoAds();
					break;
				case AdsType.Interstitial:
					service.ShowInterstitialAds();
					break;
				case AdsType.Banner:
					service.ShowBannerAds();
					break;
			}
		}

		public bool CheckInterstitial()
		{
			return service.CheckInterstitialAds();
		}

		public bool CheckVideo()
		{
			return service.CheckVideoAds();
		}

		public void DestroyBannerAds()
		{
			service.DestroyBannerAds();
		}
	}

	public class FentazaNativeNotification
	{
		readonly ITTNativeNotification service;

		public FentazaNativeNotification(ITTNativeNotification service)
		{
			this.service = service;
		}

		public event NativeNotificationHandler OnNativeNotificationClickedEvent
		{
			add { service.OnNotificationClicked += value; }
			remove { service.OnNotificationClicked -= value; }
		}

		public void CreateNativeNotification(int id, string title, string text, Dictionary<string, string> data, bool enableLight, bool enableSound, bool enableVibrate, float delay)
		{
			service.CreateNotification(id, title, text, data, enableLight, enableSound, enableVibrate, delay);
		}

		public void CancelScheduledNativeNotification(int id)
		{
			service.CancelScheduledNotification(id);
		}

		public void CancelAllScheduledNativeNotification()
		{
			service.CancelAllScheduledNotification();
		}
	}

	public class FentazaPushNotification
	{
		readonly IPushNotificationService service;

		public FentazaPushNotification(IPushNotificationService service)
		{
			this.service = service;
		}

		public void RegisterPushNotification()
		{
			// The callback only logs whether a model came back (True or False); the model itself
			// is not stored anywhere.
			service.Register(model => TTDebug.Log("[Push] Registered : " + (model != null)));
		}

		public void UnregisterPushNotification()
		{
			service.Unregister();
		}
	}

	public class FentazaSocial
	{
		readonly ISocialService service;

		public FentazaSocial(ISocialService service)
		{
			this.service = service;
		}

		// Each post goes out only for a signed-in player; the callback tells whether it went.
		bool Post(Action post)
		{
			if (!service.model.IsLoggedIn)
				return false;
			post();
			// True means the post was handed to the service, not that it was published.
			return true;
		}

		public void ShowPostView(string message, FentazaSDKDelegate.delegateSocialPostComplete callback)
		{
			callback(Post(() => service.Post(message)));
		}

		public void PostScreenShotWithDialog(string message, FentazaSDKDelegate.delegateSocialPostScreenshotComplete callback)
		{
			callback(Post(() => service.PostImageWithDialog(message, null)));
		}

		public void PostScreenshot(string message, FentazaSDKDelegate.delegateSocialPostScreenshotComplete callback)
		{
			// Sends only the message, exactly as ShowPostView does; no screenshot or image is
			// passed.
			callback(Post(() => service.Post(message)));
		}

		public void PostImage(string message, string imageURL, FentazaSDKDelegate.delegateSocialPostImageComplete callback)
		{
			callback(Post(() => service.PostImageWithDialog(message, imageURL)));
		}

		public void ShowInviteFriendsView(FentazaSDKDelegate.delegateInviteFriendsComplete callback)
		{
			// Runs the callback at once, with no dialog and no service call.
			callback();
		}
	}
}
