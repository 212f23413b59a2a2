/*
 * Central ad gate that rates players by spending, forwards calls to the Google ads wrapper and
 * pauses the game while an ad is on screen. GetPremimumFactor maps local in-app dollars and the
 * server tier value to a factor, and a factor of 1 marks a premium user, for whom the wrapper
 * loads no ads. Initialize must run before the show and video methods, since they use the wrapper
 * it adds. AdOpen and AdClosed mute music and stop time, then undo both; isAdShowing makes
 * repeated events act only once.
 */
using System;
using Studio;
using Studio.Studios.API;
using UnityEngine;

namespace Studio
{
    public class AdvManager : StudioSingleton<AdvManager>
    {
        /// <summary>
        /// Tier value from the last fetched purchases, or 0 when none have been fetched.
        /// </summary>
        public float GlobalTierValue
        {
            get
            {
                if (StudioSingleton<StudioAPIUserDeviceManager>.HasInstance && StudioSingleton<StudioAPIUserDeviceManager>.Instance.lastFetchPurchases != null)
                {
                    return StudioSingleton<StudioAPIUserDeviceManager>.Instance.lastFetchPurchases.TierValue;
                }

                return 0f;
            }
        }

        private StudioGoogleAdsManager studioGoogleAds;

        public bool isAdShowing;

        private const bool testGUI = false;

        /// <summary>
        /// Starting at -100 makes GetLastAdShownDeltaSec exceed the uptime by 100 seconds until an
        /// interstitial has been shown.
        /// </summary>
        private float lastInterstitialShown = -100f;

        public bool CanShowAds()
        {
            return StudioSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() <= 0;
        }

        public float GetLastAdShownDeltaSec()
        {
            return Time.realtimeSinceStartup - lastInterstitialShown;
        }

        public bool IsPremiumUser()
        {
            return GetPremimumFactor() >= 1f;
        }

        /// <summary>
        /// The tests run in order and the first match wins; e.g. 3 dollars with tier 30 gives 0.5,
        /// and 0 dollars with tier 2 gives 0.1. Amazon Underground builds always get 0.
        /// </summary>
        public float GetPremimumFactor()
        {
            if (StudioLibSetting.IsAmazonUnderground())
            {
                return 0f;
            }

            if (StudioSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() >= 10)
            {
                return 1f;
            }

            if (GlobalTierValue >= 40f)
            {
                return 0.9f;
            }

            if (StudioSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() >= 5 || GlobalTierValue >= 25f)
            {
                return 0.5f;
            }

            if (StudioSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() >= 1 || GlobalTierValue >= 5f)
            {
                return 0.2f;
            }

            if (GlobalTierValue >= 1f)
            {
                return 0.1f;
            }

            return 0f;
        }

        public void Initialize()
        {
            studioGoogleAds = gameObject.AddComponent<StudioGoogleAdsManager>();
        }

        public void ShowInterstitial(float delay)
        {
            // Uses unscaled time, so the delay still ends while TimeScalor has stopped time.
            LeanTween.delayedCall(delay, (Action)delegate
            {
                ShowInterstitial();
            }).setIgnoreTimeScale(useUnScaledTime: true);
        }

        public void ShowInterstitial()
        {
            // The timestamp changes only when an interstitial is ready; otherwise the wrapper
            // requests a load instead of showing.
            if (GoogleMobileAd.IsInterstitialReady)
            {
                lastInterstitialShown = Time.realtimeSinceStartup;
            }
            studioGoogleAds.ShowInterstitial();
        }

        public bool HasRewardedVideo(bool cache = false)
        {
            if (!studioGoogleAds.IsVideoLoaded)
            {
                if (cache)
                {
                    studioGoogleAds.CacheVideo();
                }

                return false;
            }

            return true;
        }

        public void ShowRewardedVideo(Action rewardPlayer = null)
        {
            if (studioGoogleAds.IsVideoLoaded)
            {
                studioGoogleAds.ShowRewardedVideo(rewardPlayer);
            }
            else
            {
                // With no video loaded the reward callback is dropped and a load is requested.
                HasRewardedVideo(cache: true);
            }
        }

        public void AdOpen()
        {
            if (!isAdShowing)
            {
                StudioSingletonSafe<BgMusicManager>.Instance.Mute();
                StudioSingleton<TimeScalor>.Instance.StopTime();
                isAdShowing = true;
            }
        }

        public void AdClosed()
        {
            if (isAdShowing)
            {
                StudioSingletonSafe<BgMusicManager>.Instance.UnMute();
                StudioSingleton<TimeScalor>.Instance.StartTime();
                isAdShowing = false;
            }
        }

        private void OnGUI()
        {
        }
    }
}
