/*
 * Button for one social reward action, set by the action field. InitGems or InitLife builds the
 * reward (gold from StudioSocialRewarder, or lives from MyLifeRewards), sets its icon and runs
 * Check. Check enables the button with normal materials only when the action is available, the
 * quantity is positive and no reward is pending, and otherwise greys it out. Check also runs on
 * every RewardStatusChanged and, for video actions, each time a rewarded video loads. A click
 * hands the action and reward to StudioSocialRewarder unless the device is offline.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class SocialRewardActionButton : StudioButtonInteractable
{
    [SerializeField]
    private Material grayscale;
    [SerializeField]
    private GameObject parentButton;
    [SerializeField]
    private GameObject rewardButton;
    [SerializeField]
    private GameObject rewardImage;

    public StudioText rewardQuantity;
    public Image rewardImg;
    public RewardAction action;

    private StudioSocialRewarder.Reward reward;

    #region GenericFuncs
    private void Awake()
    {
        base.Awake();
        // Removing before adding keeps one subscription; OnDestroy removes both so the static
        // events stop calling a destroyed button.
        SocialRewardsUI.RewardStatusChanged -= Check;
        SocialRewardsUI.RewardStatusChanged += Check;
        if (action == RewardAction.WATCH_VIDEO)
        {
            GoogleMobileAd.OnRewardedVideoLoaded -= Check;
            GoogleMobileAd.OnRewardedVideoLoaded += Check;
        }
    }

    private void OnDestroy()
    {
        SocialRewardsUI.RewardStatusChanged -= Check;
        if (action == RewardAction.WATCH_VIDEO)
        {
            GoogleMobileAd.OnRewardedVideoLoaded -= Check;
        }
    }

    public void InitGems()
    {
        reward = new StudioSocialRewarder.Reward(RewardType.GOLD, StudioSingleton<StudioSocialRewarder>.Instance.GetCoinReward(action));
        rewardImg.sprite = StudioSingletonSafe<SpriteLoader>.Instance.inAppItems.goldIcon;
        Check();
    }

    public void InitLife()
    {
        reward = new StudioSocialRewarder.Reward(RewardType.LIFE, MyLifeRewards());
        rewardImg.sprite = StudioSingletonSafe<SpriteLoader>.Instance.itemSprites.life;
        Check();
    }

    private void Check()
    {
        // Events can fire at any time, so this returns early after destruction or before InitGems
        // or InitLife has built a reward.
        if (this == null ||reward ==null || !StudioSingleton<StudioSocialRewarder>.HasInstance)
        {
            return;
        }
        if (StudioSingleton<StudioSocialRewarder>.Instance.IsAvailable(action) && reward.quantity > 0 && !StudioSingletonSafe<SocialRewardsUI>.Instance.IsRewardPending)
        {
            parentButton.GetComponent<Button>().enabled = true;
            rewardButton.GetComponent<Image>().material = null;
            rewardImage.GetComponent<Image>().material = null;

        }
        else
        {
            parentButton.GetComponent<Button>().enabled = false;
            rewardButton.GetComponent<Image>().material = grayscale;
            rewardImage.GetComponent<Image>().material = grayscale;
        }
        // The quantity label is shown whether or not the button is enabled.
        rewardQuantity.Set(StudioStringLib.getNumberString(reward.quantity));
        rewardQuantity.gameObject.SetActive(true);
    }

    protected override void OnClick()
    {
        base.OnClick();
        // An offline click shows a no-internet dialog and never reaches Act.
        if (StudioSingleton<StudioReachability>.Instance.IsOffline)
        {
            StudioSingletonSafe<StudioDialog>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_NO_INTERNET), "Bubble Ice Pop", null, true, null, TweenMe.ShowEffect.Scale0to1);
            return;
        }

        StudioSingleton<StudioSocialRewarder>.Instance.Act(this.action, reward);
        // Video actions skip this recheck and rely on the subscribed events to call Check.
        if (action != RewardAction.WATCH_VIDEO)
        {
            Check();
        }
    }

    private int MyLifeRewards()
    {
        // FB_LOGIN gives 6 lives, the invite and post actions 2 each, and any other action 0,
        // which leaves the button disabled in Check.
        switch (action)
        {
            case RewardAction.FB_LOGIN:
                return 6;
            case RewardAction.FB_INVITE:
                return 2;
            case RewardAction.FB_POST:
                return 2;
            case RewardAction.TWITTER_POST:
                return 2;
            default:
                return 0;
        }
    }
    #endregion GenericFuncs
}
