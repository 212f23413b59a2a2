// Stand-in for Stan's Assets' Google Mobile Ads (GoogleMobileAd): no ad is ever ready unless a test's
// own call to MakeAdsReady fills them; a filled ad opens, rewards and closes at once when shown.
using System;

public class GoogleMobileAdController
{
    public void SetInterstisialsUnitID(string id) { }
    public void SetRewardedVideoAdUnitID(string id) { }
}

public static class GoogleMobileAd
{
    const int NO_FILL = 3;
    static bool fillInterstitial, fillRewarded;

    public static event Action OnInterstitialLoaded = delegate { };
    public static event Action<int> OnInterstitialFailedLoading = delegate { };
    public static event Action OnInterstitialOpened = delegate { };
    public static event Action OnInterstitialClosed = delegate { };
    public static event Action<string> OnAdInAppRequest = delegate { };
    public static event Action OnRewardedVideoLoaded = delegate { };
    public static event Action<int> OnRewardedVideoAdFailedToLoad = delegate { };
    public static event Action OnRewardedVideoAdOpened = delegate { };
    public static event Action<string, int> OnRewarded = delegate { };
    public static event Action OnRewardedVideoAdClosed = delegate { };

    static GoogleMobileAd()
    {
        StandIn.Engine.Resetting += () =>
        {
            fillInterstitial = fillRewarded = false;
            IsInterstitialReady = IsRewardedVideoReady = false;
            controller = new GoogleMobileAdController();
            OnInterstitialLoaded = delegate { }; OnInterstitialFailedLoading = delegate { }; OnInterstitialOpened = delegate { };
            OnInterstitialClosed = delegate { }; OnAdInAppRequest = delegate { }; OnRewardedVideoLoaded = delegate { };
            OnRewardedVideoAdFailedToLoad = delegate { }; OnRewardedVideoAdOpened = delegate { }; OnRewarded = delegate { };
            OnRewardedVideoAdClosed = delegate { };
        };
    }

    public static GoogleMobileAdController controller = new GoogleMobileAdController();

    public static bool IsInterstitialReady { get; private set; }

    public static bool IsRewardedVideoReady { get; private set; }

    /// <summary>For a test only: the ad network has ads to give from now on.</summary>
    public static void MakeAdsReady(bool interstitial, bool rewardedVideo) { fillInterstitial = interstitial; fillRewarded = rewardedVideo; }

    public static void Init() { }

    /// <summary>The network answers a load a second later.</summary>
    public static void LoadInterstitialAd()
    {
        UnityEngine.Runtime.ScheduleRealtime(1f, () =>
        {
            IsInterstitialReady = fillInterstitial;
            if (IsInterstitialReady) OnInterstitialLoaded(); else OnInterstitialFailedLoading(NO_FILL);
        });
    }

    public static void ShowInterstitialAd()
    {
        if (!IsInterstitialReady) return;
        IsInterstitialReady = false;
        OnInterstitialOpened();
        OnInterstitialClosed();
    }

    public static void LoadRewardedVideo()
    {
        UnityEngine.Runtime.ScheduleRealtime(1f, () =>
        {
            IsRewardedVideoReady = fillRewarded;
            if (IsRewardedVideoReady) OnRewardedVideoLoaded(); else OnRewardedVideoAdFailedToLoad(NO_FILL);
        });
    }

    public static void ShowRewardedVideo()
    {
        if (!IsRewardedVideoReady) return;
        IsRewardedVideoReady = false;
        OnRewardedVideoAdOpened();
        OnRewarded("reward", 1);
        OnRewardedVideoAdClosed();
    }
}
