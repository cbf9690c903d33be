/*
 * Declares an ad-service contract along with two enums, one for ad providers and one for ad
 * formats. Callers cache, show and destroy ads through its methods, and hear about closes, clicks
 * and completed videos by subscribing to its parameterless Action events.
 */
using System;

namespace Fentaza.Framework
{
    public enum AdsProvider
    {
        VMax,
        UnityAds
    }

    public enum AdsType
    {
        Video,
        Interstitial,
        Banner
    }

    public interface IAdsService
    {
        event Action didCloseInterstitial;
        event Action didClickInterstitial;
        event Action didCloseBanner;
        event Action didCompleteVideo;
        event Action didCloseVideo;

        void Init();

        void CacheInterstitialAds();

        void CacheVideoAds();

        void ShowBannerAds();

        void ShowInterstitialAds();

        void ShowVideoAds();

        void DestroyBannerAds();

        void DestroyInterstitialAds();

        bool CheckInterstitialAds();

        bool CheckVideoAds();
    }
}
