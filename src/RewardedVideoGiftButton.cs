/*
 * Map button that offers a random gem reward for watching a rewarded video. The button is shown,
 * and fourthCounterButton hidden, only when the player is past the unlock level, has spent at most
 * 30 dollars and has an ad loaded. This is checked again whenever an ad loads or closes. A click
 * can first show a pre-roll panel and then plays the ad; the reward callback grants the shown gem
 * amount and rolls a new one.
 */
using System;
using Studio;
using UnityEngine;

public class RewardedVideoGiftButton : CancelAutoPlayButton
{
	public bool preRollEnabled = true;

	public bool checkVisibility = true;

	public Transform preRollParent;

	public StudioText coins;

	public GameObject fourthCounterButton;

	private int gemsToAward = AppConfig.GoldGiftRewardedVideo[0];

	private const int MAX_PURCHASE_AMOUNT = 30;

	private const string RESOURCE_NAME = "RewardedVideoPreRoll";

	private RewardedVideoPreRoll preRoll;

	private void Awake()
	{
		base.Awake();
		// Handlers are removed before being added, so the button never holds duplicate
		// subscriptions.
		GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
		GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;
		GoogleMobileAd.OnRewardedVideoLoaded += CheckVisibility;
		GoogleMobileAd.OnRewardedVideoAdClosed += CheckVisibility;
		RandomizeGems();
		CheckVisibility();
	}

	private void OnDestroy()
	{
		GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
		GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;
	}

	private void CheckVisibility()
	{
		if (checkVisibility)
		{
			bool canShow = CanShowRewardedVideo();
			gameObject.SetActive(canShow);
			fourthCounterButton.SetActive(!canShow);
		}
	}

	private bool CanShowRewardedVideo()
	{
		// With cache set to true, HasRewardedVideo also requests a load when none is ready; the
		// later loaded event runs this check again.
		return StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked > UnlockManager.REWARDED_VIDEO_BUTTON_LEVEL && StudioSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() <= 30 && StudioSingleton<AdvManager>.Instance.HasRewardedVideo(cache: true);
	}

	private void RandomizeGems()
	{
		gemsToAward = StudioRandom.pickRandom(AppConfig.GoldGiftRewardedVideo);
		coins.Set(gemsToAward.ToString());
	}

	protected override void OnClick()
	{
		base.OnClick();
		StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapRewardedVideo");
		StudioFirebaseAnalytics.SendButtonHit("RewardedVideo", "MapButton");
		// The pre-roll shows only when both the inspector flag and the user's setting are on; its
		// watch button then calls ShowAd.
		if (preRollEnabled && StudioSingleton<StudioSetting>.Instance.userSetting.rewardedPreRoll)
		{
			ShowPreRoll();
			preRoll.Show(ShowAd);
		}
		else
		{
			ShowAd();
		}
	}

	public void ShowAd()
	{
		StudioSingleton<AdvManager>.Instance.ShowRewardedVideo(delegate
		{
			RewardPlayer();
		});
	}

	private void RewardPlayer()
	{
		// The ad callback can arrive after this button is destroyed; Unity's null check skips the
		// reward in that case.
		if (this != null)
		{
			if (preRoll != null && preRoll.gameObject.activeInHierarchy)
			{
				preRoll.GetComponent<PlaneTweener>().Close();
			}
			GiftManager.GiftReward reward = new GiftManager.GiftReward(GiftManager.GiftType.GEMS, gemsToAward, ReasonLabel.RewardedVideo);
			StudioSingleton<GiftManager>.Instance.GiveGift(reward);
			// A new amount is rolled and shown after each reward.
			RandomizeGems();
		}
	}

	private void ShowPreRoll()
	{
		// The pre-roll is created from Resources once and reused on later clicks.
		if (preRoll == null)
		{
			GameObject preRollObject = UnityEngine.Object.Instantiate(Resources.Load(RESOURCE_NAME)) as GameObject;
			preRollObject.name = RESOURCE_NAME;
			preRollObject.transform.SetParent(preRollParent, worldPositionStays: false);
			preRollObject.SetActive(false);
			preRoll = preRollObject.GetComponent<RewardedVideoPreRoll>();
		}
		preRoll.gameObject.SetActive(true);
	}
}
