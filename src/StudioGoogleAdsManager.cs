/*
 * Wraps the GoogleMobileAd plugin. Start initializes it, wires the interstitial and rewarded-video
 * events and begins loading a video. Open and close events go to AdvManager for pausing, and each
 * close starts loading the next ad unless the user is premium. A rewarded video's callback runs
 * only if the plugin reported a reward before the ad closed; awardReward carries that state from
 * OnRewarded to OnRewardedVideoAdClosed.
 */
using System;
using Studio;
using UnityEngine;

public class StudioGoogleAdsManager : MonoBehaviour
{
	private const bool DUMMY_LOAD_ENABLED = false;

	private const string DUMMY_AD_LOADED_COUNT = "DUMMY_AD_LOADED_COUNT";

	private const int MAX_DUMMY_AD_LOAD = 2;

	/// <summary>
	/// Callback passed to ShowRewardedVideo, held until the ad closes.
	/// </summary>
	private Action toReward;

	/// <summary>
	/// Set by OnRewarded and read by the close handler; the callback runs only when both events
	/// occur.
	/// </summary>
	private bool awardReward;

	private void Start()
	{
		GoogleMobileAd.Init();
		GoogleMobileAd.OnInterstitialLoaded += OnInterstitialLoaded;
		GoogleMobileAd.OnInterstitialOpened += OnInterstitialOpen;
		GoogleMobileAd.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
		GoogleMobileAd.OnInterstitialClosed += OnInterstitialClosed;
		GoogleMobileAd.OnAdInAppRequest += OnAdInAppRequest;
		GoogleMobileAd.controller.SetRewardedVideoAdUnitID(GetRewardedVideoId());
		GoogleMobileAd.OnRewardedVideoLoaded += OnRewardedVideoLoaded;
		GoogleMobileAd.OnRewardedVideoAdFailedToLoad += OnRewardedVideoAdFailedToLoad;
		GoogleMobileAd.OnRewardedVideoAdOpened += OnRewardedVideoAdOpened;
		GoogleMobileAd.OnRewardedVideoAdClosed += OnRewardedVideoAdClosed;
		CacheVideo();
	}

	private string GetInterstitialId()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
		}
		StudioLog.Error("Unknown platform for advertisement: " + Application.platform);
		return string.Empty;
	}

	/// <summary>
	/// Any platform other than Android or iOS logs an error and gets an empty ID.
	/// </summary>
	private string GetRewardedVideoId()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return "YOUR_IOS_REWARDED_AD_UNIT_ID";
		}
		StudioLog.Error("Unknown platform for advertisement: " + Application.platform);
		return string.Empty;
	}

	private void DummyAdRequestFinished()
	{
		GoogleMobileAd.controller.SetInterstisialsUnitID(GetInterstitialId());
		CacheInterstitial();
	}

	public void CacheInterstitial()
	{
		// Premium users get no interstitial load.
		if (!StudioSingleton<AdvManager>.Instance.IsPremiumUser())
		{
			GoogleMobileAd.LoadInterstitialAd();
		}
	}

	public void ShowInterstitial()
	{
		if (GoogleMobileAd.IsInterstitialReady)
		{
			GoogleMobileAd.ShowInterstitialAd();
		}
		else
		{
			CacheInterstitial();
		}
	}

	private void OnInterstitialLoaded()
	{
	}

	private void OnInterstitialFailedLoading(int errorCode)
	{
	}

	private void OnInterstitialOpen()
	{
		StudioLog.Info("googleads  OnInterstitialOpen");
		StudioSingleton<AdvManager>.Instance.AdOpen();
	}

	private void OnInterstitialClosed()
	{
		StudioLog.Info("googleads  OnInterstitialClosed");
		StudioSingleton<AdvManager>.Instance.AdClosed();
		CacheInterstitial();
	}

	private void OnAdInAppRequest(string sku)
	{
		StudioLog.Info("googleads OnAdInAppRequest : " + sku);
		// Ad-initiated purchase requests are passed to billing with the given SKU.
		StudioSingleton<BillingManager>.Instance.Purchase(sku);
	}

	public bool IsVideoLoaded => GoogleMobileAd.IsRewardedVideoReady;

	public void CacheVideo()
	{
		StudioLog.Info("googleads CacheVideo : ");
		// Skipped while an ad is showing; the close handler calls it again after AdClosed has
		// cleared the flag.
		if (!StudioSingleton<AdvManager>.Instance.IsPremiumUser() && !StudioSingleton<AdvManager>.Instance.isAdShowing)
		{
			GoogleMobileAd.LoadRewardedVideo();
		}
	}

	private void OnRewardedVideoLoaded()
	{
	}

	private void OnRewardedVideoAdFailedToLoad(int error)
	{
	}

	private void OnRewardedVideoAdOpened()
	{
		Debug.Log("googleads  OnRewardedVideoAdOpened");
		StudioSingleton<AdvManager>.Instance.AdOpen();
	}

	private void OnRewardedVideoAdClosed()
	{
		Debug.Log("googleads  OnRewardedVideoAdClosed");
		StudioSingleton<AdvManager>.Instance.AdClosed();
		if (awardReward && toReward != null)
		{
			// The flag and callback are cleared around the call, so a single reward is granted
			// once.
			awardReward = false;
			toReward();
			toReward = null;
		}
		// Starts loading the next video after every close, rewarded or not.
		CacheVideo();
	}

	public void ShowRewardedVideo(Action toReward = null)
	{
		Debug.Log("googleads  ShowRewardedVideo: " + IsVideoLoaded);
		this.toReward = toReward;
		// Resetting the flag keeps a reward from an earlier video from carrying over to this one.
		awardReward = false;
		// Removing before adding keeps a single subscription across repeated shows.
		GoogleMobileAd.OnRewarded -= OnRewarded;
		GoogleMobileAd.OnRewarded += OnRewarded;
		if (IsVideoLoaded)
		{
			GoogleMobileAd.ShowRewardedVideo();
		}
		else
		{
			// With nothing loaded the plugin is asked to load, and the stored callback waits for a
			// later show.
			CacheVideo();
		}
	}

	private void OnRewarded(string rewardType, int amount)
	{
		Debug.Log("GoogleMobileAd.OnRewarded" + IsVideoLoaded);
		// Unsubscribes after the first reward event, so each show counts at most one reward.
		GoogleMobileAd.OnRewarded -= OnRewarded;
		awardReward = true;
	}
}
