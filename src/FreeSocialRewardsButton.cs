/*
 * Shows a free social reward button's content only when rewards are available and worth showing.
 * For gold it sets up the coin reward and writes its total, and hides the content if the total is
 * zero. For lives it hides the content while lives are full and rechecks whenever lives change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Studio;

public class FreeSocialRewardsButton : MonoBehaviour
{
    public GameObject content;
	public RewardType reward;
    [SerializeField] private TextMeshProUGUI rewardText;

    bool isStarted;

	#region MONOBEHAVIOUR

	void Start()
	{
        // OnEnable returns early until Start has run, so the first check happens here. Later
        // enables check straight away.
        isStarted = true;
		OnEnable();
	}

	void OnEnable()
	{
        if (!isStarted)
            return;
        CheckRewardsAvailable();
		if (reward == RewardType.LIFE)
		{
			ItemManager.LifeChanged -= CheckRewardsAvailable;
			ItemManager.LifeChanged += CheckRewardsAvailable;
		}
    }

    void OnDisable()
	{
		if (reward == RewardType.LIFE)
		{
			ItemManager.LifeChanged -= CheckRewardsAvailable;
		}
    }

	#endregion

	public void ButtonClicked()
	{        
		SocialRewardsUI.Instance.Show(reward);
	}

	public void CheckRewardsAvailable()
	{
		content.SetActive(StudioSocialRewarder.Instance.IsRewardsAvailable());
		// The gold text is filled only when rewards are available and the text field is assigned.
		if (reward == RewardType.GOLD && rewardText != null && StudioSocialRewarder.Instance.IsRewardsAvailable())
		{
            StudioSocialRewarder.Instance.SetCoinReward();
			int rewardCount = StudioSocialRewarder.Instance.GetTotalRewardValue();

            if (rewardCount == 0)
            {
                content.SetActive(false);
                return;
            }
            rewardText.text = StudioSocialRewarder.Instance.GetTotalRewardValue() + "";          
		}
		if (reward == RewardType.LIFE && ItemManager.Instance.IsLifeFull())
		{
			content.SetActive(false);
		}
	}
}
