/*
 * Pre-roll panel for the bonus level, showing either the free play button or the gem purchase
 * button with a cooldown countdown. Check picks the layout from BonusLevelManager.IsAvailable.
 * While the bonus is not ready, each StudioUpdate refreshes the countdown and rechecks, switching
 * to the ready layout once the cooldown ends.
 */
using Google2u;
using Studio;
using UnityEngine;

public class BonusPreRollUI : StudioUpdater
{
    [SerializeField]
    PlaneTweener tweenMe;

    [SerializeField]
    GameObject	playBtn;
    [SerializeField]
    GameObject	buyBtn;
    [SerializeField]
    StudioText	priceTxt;

    [SerializeField]
    StudioText	timerTxt;
    [SerializeField]
    ProgressBar_Controller	timerBar;
    [SerializeField]
    GameObject notifyMe;

    string	totalTime;
    bool	isBonusLevelReady;
    
    void Awake()
    {
		Check();
	}

	void Check()
	{
		// The total cooldown in minutes as text: 3600 s gives "60", 90 s gives "1.5".
		totalTime = (AppConfig.GetBonusLevelTime()/60f)+"";
		isBonusLevelReady = StudioSingleton<BonusLevelManager>.Instance.IsAvailable();

		if(isBonusLevelReady)
		{
			MarkBonusLevelReady();
		}
		else
		{
			ResetBonusLevel();
		}
	}

	void MarkBonusLevelReady()
	{
		playBtn.SetActive(true);
		buyBtn.SetActive(false);

		timerTxt.gameObject.SetActive(false);
		timerBar.gameObject.SetActive(false);
		
		notifyMe.SetActive(false);
	}

	void ResetBonusLevel()
	{
		playBtn.SetActive(false);
		buyBtn.SetActive(true);

		timerTxt.gameObject.SetActive(true);
		timerBar.gameObject.SetActive(true);
		
		priceTxt.Set(GetBonusLevelPrice() + "");

		notifyMe.SetActive(true);
	}

    int GetBonusLevelPrice()
    {
        // Uses the same formula PaidBonusLevel charges, so the shown price matches what is spent.
        return (int)(AppConfig.ConfigAdjustFactor * AppConfig.BONUS_LEVEL_COST);
    }

	protected override void StudioUpdate()
	{
		base.StudioUpdate();

		if (!isBonusLevelReady)
		{
			if (StudioSingleton<BonusLevelManager>.Instance.IsAvailable())
			{
				Check();
			}
			else
			{
				// Shows elapsed over total minutes, and the bar fills as time passes: with 3600 s
				// total and 900 s left it shows "45 / 60 Mins" with the bar at 0.75.
				timerTxt.Set(string.Format("{0} / {1} Mins",
					StudioSingleton<BonusLevelManager>.Instance.GetRemainingSecondsString(), totalTime));
				timerBar.CurValue = 1 -
				                    StudioSingleton<BonusLevelManager>.Instance.GetRemainingSeconds() /
				                    AppConfig.GetBonusLevelTime();
			}
		}
	}
    
	public void PlayBonusLevel()
	{
		StudioSingleton<BonusLevelManager>.Instance.BonusLevelStarted();
	}

	public void PaidPlayBonusLevel()
	{
		StudioSingleton<BonusLevelManager>.Instance.PaidBonusLevel();
	}

    public void ButtonClosed()
    {
        tweenMe.CloseDisable();
    }
}
