using UnityEngine;
using System;
using Soomla;
using Fentaza.Framework;
public static class Ads
{
    /// <summary>
    /// Shared by video and interstitial. It is given at most once, then cleared.
    /// </summary>
    private static Reward savedReward = null;
    static Action _onAdsFailedOrClosed;
    static Action _onAdsSuccessful;


    #region Events

    /// <summary>Occurs when the user closed the Interstitial.</summary>
    public static event Action onInterstitialClosed;

    /// <summary>Occurs when the user clicked on the Interstitial.</summary>
    public static event Action onInterstitialClicked;

    /// <summary>Occurs when a video ad ends.</summary>
    public static event Action onVideoAdEnd;

    /// <summary>Occurs when a video ad starts playing.</summary>
    public static event Action onVideoAdStart;

    /// <summary>Occurs when video ad is prepared.</summary>
    public static event Action onHasVideoAd;

    /// <summary>Occurs when the user completes a video ad view.</summary>
    public static event Action onVideoAdViewed;
    #endregion


    #region ICS SDK Methods
    /// <summary>
    /// Subscribe to the SDK's ad events.
    /// </summary>
    public static void Initialize()
    {
        // Each call subscribes again, and a second call makes every handler fire twice.
        FentazaSDK.Advertisement.didCloseInterstitial += OnInterstitialClosed;
        FentazaSDK.Advertisement.didClickInterstitial += OnInterstitialClicked;
        FentazaSDK.Advertisement.didCloseVideo += OnVideoAdEnd;
        FentazaSDK.Advertisement.didCompleteVideo += OnVideoAdViewed;
    }

    public static void CacheAds()     
    {
        //Do Nothing
    }
    
    /// <summary>
    /// Stores the callbacks and subscribes the result handlers. A video that ends without being
    /// viewed, or is missing, runs OnInterstitialFailed.
    /// </summary>
    public static void ShowIncentivizedAds(Reward reward, Action onAdsFailedOrClosed, Action onAdsSuccessful, bool skipInterstitials = false)
    {
        _onAdsFailedOrClosed = onAdsFailedOrClosed;
        _onAdsSuccessful = onAdsSuccessful;

        onVideoAdEnd += OnInterstitialFailed;
        onVideoAdViewed += OnAdsSuccessful;

        onInterstitialClosed += OnInterstitialFailed;
        onInterstitialClicked += OnAdsSuccessful;
        PlayVideo(reward,true);
    }

    private static void OnVideoFailed()
    {
        ShowInterstitials(savedReward);
    }

    /// <summary>
    /// Unsubscribes and clears both callbacks, so later ad events cannot call them again.
    /// </summary>
    private static void OnInterstitialFailed()
    {
        onVideoAdEnd -= OnVideoFailed;
        onVideoAdViewed -= OnAdsSuccessful;

        onInterstitialClosed -= OnInterstitialFailed;
        onInterstitialClicked -= OnAdsSuccessful;

        if (_onAdsFailedOrClosed != null)
            _onAdsFailedOrClosed();

        _onAdsFailedOrClosed = null;
        _onAdsSuccessful = null;
    }

    private static void OnAdsSuccessful()
    {
        onVideoAdEnd -= OnVideoFailed;
        onVideoAdViewed -= OnAdsSuccessful;

        onInterstitialClosed -= OnInterstitialFailed;
        onInterstitialClicked -= OnAdsSuccessful;

        // Runs after the reward is already given in OnVideoAdViewed or OnInterstitialClicked.
        if (_onAdsSuccessful != null)
            _onAdsSuccessful();

        _onAdsFailedOrClosed = null;
        _onAdsSuccessful = null;
    }
    /// <summary>Play an interstitial.</summary>
    public static void ShowInterstitials(Reward reward)
    {
        savedReward = reward;
        if (HasInterstitials())
        {
            FentazaSDK.Advertisement.ShowAds(AdsType.Interstitial);
        }
        else
        {
            // With no interstitial cached, the closed event is raised at once, so subscribers see
            // a close.
            OnInterstitialClosed();
        }
    }

    /// <summary>Check if there are cached interstitials.</summary>
    /// <returns>True if there are cached interstitials.</returns>
    public static bool HasInterstitials()
    {
        return FentazaSDK.Advertisement.CheckInterstitial();
    }

    private static void OnInterstitialClosed()
    {
        if (onInterstitialClosed != null)
            onInterstitialClosed();
    }

    private static void OnInterstitialClicked()
    {
        // The reward is given on click, before subscribers run. Clearing it means repeated clicks
        // grant nothing.
        if (savedReward != null)
        {
            savedReward.Give();
            savedReward = null;
        }

        if (onInterstitialClicked != null)
            onInterstitialClicked();
    }

    /// <summary>Play a video.</summary>
    /// <param name="reward">Reward to give if a video is viewed.
    /// The reward will be given only if the user watched the entire video</param>
    public static void PlayVideo(Reward reward, bool incentivized)
    {
        savedReward = reward;
        if (HasVideo())
        {
            FentazaSDK.Advertisement.ShowAds(AdsType.Video);
        }
        else
        {
            // With no video cached, the end event is raised at once, so the flow completes without
            // the reward.
            OnVideoAdEnd(); 
        }
    }

    /// <summary>Check if there are cached videos.</summary>
    /// <returns>True if there are cached videos.</returns>
    public static bool HasVideo()
    {
     return   FentazaSDK.Advertisement.CheckVideo();
    }

    private static void OnVideoAdEnd()
    {
        if (onVideoAdEnd != null)
            onVideoAdEnd();
    }

    private static void OnVideoAdStart()
    {
        if (onVideoAdStart != null)
            onVideoAdStart();
    }

    private static void OnHasVideoAd()
    {
        if (onHasVideoAd != null)
            onHasVideoAd();
    }

    private static void OnVideoAdViewed()
    {
        // The reward is given before onVideoAdViewed handlers run, and only once per saved reward.
        if (savedReward != null)
        {
            savedReward.Give();
            savedReward = null;
        }

        if (onVideoAdViewed != null)
            onVideoAdViewed();
    }
    #endregion

}
