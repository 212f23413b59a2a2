/*
 * Social rewards panel singleton. Awake hides the panel and the collect button and caches the
 * action buttons, inactive ones included. Show prepares each action button for gold or lives,
 * animates the panel in, then shows the collect button, and RewardUser passes a granted reward to
 * that button. IsRewardPending reads the collect button's state, and SocialRewardActionButton uses
 * it to disable its actions.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class SocialRewardsUI : StudioSingletonSafe<SocialRewardsUI>
{
    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check even when nothing has
    /// subscribed.
    /// </summary>
    public static System.Action RewardStatusChanged = () => { };
    public PlaneTweener myTweener;
    private CollectReward rewarderCollectBtn;
    private SocialRewardActionButton[] socialButtons;
    public bool IsRewardPending { get { return rewarderCollectBtn.IsRewardPending; } }

    #region GenericFuncs
    private void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
        myTweener.gameObject.SetActive(false);
        socialButtons = GetComponentsInChildren<SocialRewardActionButton>(true);
        rewarderCollectBtn = GetComponentInChildren<CollectReward>(true);
        rewarderCollectBtn.gameObject.SetActive(false);

    }

    public void Show(RewardType type)
    {
        foreach (var item in socialButtons)
        {
            if (item == null)
            {
                continue;
            }
            switch (type)
            {
                // Reward types other than GOLD and LIFE leave each button with its previous
                // reward.
                case RewardType.GOLD:  item.InitGems(); break;
                case RewardType.LIFE:  item.InitLife(); break;
            }
        }

        gameObject.SetActive(true);
        myTweener.Show(() => { rewarderCollectBtn.Show(); });
    }


    public void RewardUser(StudioSocialRewarder.Reward reward)
    {
        if (this == null || reward == null)
        {
            return;
        }
        rewarderCollectBtn.Show(reward);
    }

    public void Close()
    {
        if (this == null)
        {
            return;
        }
        if (myTweener != null)
        {
            myTweener.Close();
        }
        rewarderCollectBtn.gameObject.SetActive(false);
    }
    #endregion GenericFuncs
}
