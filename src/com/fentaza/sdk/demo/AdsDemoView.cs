/*
 * Immediate-mode GUI screen that drives the SDK's advertisement API: its buttons cache, check and
 * show interstitial ads, show and destroy banners, show video ads, and switch back to the main
 * view. The shared isCached flag mirrors the last interstitial check. Requesting a cache and
 * showing an interstitial both clear it. OnEnter attaches logging handlers to the ad events and
 * OnExit detaches the same handlers, so the two calls must come in pairs.
 */
using UnityEngine;
using Fentaza.Framework;

namespace com.fentaza.sdk.demo
{
    public class AdsDemoView : BaseDemoView
    {
        /// <summary>
        /// Only CheckInterstitial sets this to true, and the event handlers never touch it, so the
        /// label shows the result of the last manual check.
        /// </summary>
        private bool isCached = false;

        public AdsDemoView() : base(DemoViewType.Advertisement)
        {
        }

        /// <summary>
        /// GUILayout.Button returns true only in the GUI pass that handles the click, so each
        /// action runs once per click.
        /// </summary>
        public override void Render()
        {
            if (GUILayout.Button("Cache Interstitial Ads",TTUIUtility.buttonLayoutOption))
            {
                CacheInterstitial();
            }

            if (GUILayout.Button("Check Interstitial Ads", TTUIUtility.buttonLayoutOption))
            {
                CheckInterstitial();
            }

            if (GUILayout.Button("Show Interstitial Ads", TTUIUtility.buttonLayoutOption))
            {
                ShowInterstitial();
            }

            // Shown only after a check reported true, until the next cache request or show.
            if (isCached)
            {
                GUILayout.Label("Interstitial Cached");
            }

            GUILayout.Space(20);

            if (GUILayout.Button("Show Banner Ads", TTUIUtility.buttonLayoutOption))
            {
                ShowBanner();
            }

            if (GUILayout.Button("Destroy Banner Ads", TTUIUtility.buttonLayoutOption))
            {
                DestroyBanner();
            }

            GUILayout.Space(20);

            if (GUILayout.Button("Show Video Ads", TTUIUtility.buttonLayoutOption))
            {
                ShowVideo();
            }

            GUILayout.Space(20);

            if (GUILayout.Button("Goto Main View", TTUIUtility.buttonLayoutOption))
            {
                GotoMain();
            }
        }

        private void CacheInterstitial()
        {
            // Cleared first so a true from an earlier check does not outlive a new cache request.
            isCached = false;
            FentazaSDK.Advertisement.CacheAds(AdsType.Interstitial);
        }

        private void CheckInterstitial()
        {
            // This is the only place the flag can become true.
            isCached = FentazaSDK.Advertisement.CheckInterstitial();
        }

        private void ShowInterstitial()
        {
            FentazaSDK.Advertisement.ShowAds(AdsType.Interstitial);
            // Reset after showing, so the label needs a new check before it appears again.
            isCached = false;
        }

        private void ShowBanner()
        {
            FentazaSDK.Advertisement.ShowAds(AdsType.Banner);
        }

        private void ShowVideo()
        {
            FentazaSDK.Advertisement.ShowAds(AdsType.Video);
        }

        private void DestroyBanner()
        {
            FentazaSDK.Advertisement.DestroyBannerAds();
        }

        private void GotoMain()
        {
            DemoViewManager.Instance.ChangeView(DemoViewType.Main);
        }

        public override void OnEnter()
        {
            // Each += adds another delegate, so entering twice without an exit would log every
            // event twice.
            FentazaSDK.Advertisement.didClickInterstitial += DidClickInterstitial;
            FentazaSDK.Advertisement.didCloseInterstitial += DidCloseInterstitial;
            FentazaSDK.Advertisement.didCloseBanner += DidCloseBanner;
            FentazaSDK.Advertisement.didCompleteVideo += DidCompleteVideo;
            FentazaSDK.Advertisement.didCloseVideo += DidCloseVideo;
        }

        public override void OnExit()
        {
            // Removing the same method groups detaches the handlers, so they stop logging once
            // this view is left.
            FentazaSDK.Advertisement.didClickInterstitial -= DidClickInterstitial;
            FentazaSDK.Advertisement.didCloseInterstitial -= DidCloseInterstitial;
            FentazaSDK.Advertisement.didCloseBanner -= DidCloseBanner;
            FentazaSDK.Advertisement.didCompleteVideo -= DidCompleteVideo;
            FentazaSDK.Advertisement.didCloseVideo -= DidCloseVideo;
        }

        private void DidClickInterstitial()
        {
            // The event handlers only log a line and do not change the view's state.
            Debug.Log("========= Click Interstitial =========");
        }

        private void DidCloseInterstitial()
        {
            Debug.Log("========= Close Interstitial =========");
        }

        private void DidCloseBanner()
        {
            Debug.Log("========= Close Banner =========");
        }

        private void DidCompleteVideo()
        {
            Debug.Log("========= Complete Video =========");
        }

        private void DidCloseVideo()
        {
            Debug.Log("========= Close Video =========");
        }
    }
}
