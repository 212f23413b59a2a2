/*
 * RateDialog creates the rate dialog from the RateDialogUI resource under its own transform on
 * first use and shows it on Prompt. RateDialogUI offers a random amount from
 * AppConfig.GoldGiftRate each time it is enabled, and passes the Later and Rate choices to
 * UniRate. It uses pause and resume timing to decide whether to award: the app must pause within 7
 * seconds of the Rate tap and resume more than RATE_ME_DELAY seconds after it. A quicker return
 * shows a toast and clears ratedThisVersion instead.
 */
using UnityEngine;
using System;
using Studio;

public class RateDialog : StudioSingletonSafe<RateDialog>
{

	RateDialogUI content;

    void Start()
    {
        if (content != null && content.gameObject != null)
        {
            content.gameObject.SetActive(false);
        }
    }

	public void Prompt()
	{
        if (content == null )
		{
			// The instance is parented with worldPositionStays false and deactivated, then
			// activated below, so each Prompt enables it afresh and rerolls the offer in OnEnable.
			GameObject menu = GameObject.Instantiate(Resources.Load("RateDialogUI") as GameObject);
            menu.transform.SetParent(transform, false);
            content = menu.GetComponent<RateDialogUI>();
            menu.SetActive(false);
        }
        
        if (content != null && content.gameObject != null)
        {
            content.gameObject.SetActive(true);
        }
        
    }
}

public class RateDialogUI : MonoBehaviour
{
    [SerializeField]
    private PlaneTweener tweenObj;
    public StudioText descriptionTxt;
    public TMPro.TextMeshProUGUI rewardedCoinsText;

    /// <summary>
    /// This is the minimum number of seconds between the Rate tap and the return to the app for the
    /// reward to be granted.
    /// </summary>
    public const int RATE_ME_DELAY = 10;

    private int offeredCoins;

    private bool addCoinsOnAppResume = false;
    private DateTime exitTime;

    public void LaterClicked()
    {
        UniRate.Instance.UniRateUserWantRemind();
        Hide();
    }

    public void Hide()
    {
        tweenObj.CloseDisable();
    }

    public void RateNow()
    {
        UniRate.Instance.UniRateUserWantToRate();
        // The tap time is recorded so OnApplicationPause can time the trip away from the app.
        exitTime = DateTime.UtcNow;
    }

    void OnEnable()
    {
        descriptionTxt.Set(Communicator.RateMeDialog());
        offeredCoins = AppConfig.GoldGiftRate.pickRandom();
        rewardedCoinsText.text = offeredCoins + string.Empty;
    }

    void AwardCoins()
    {
        StudioLog.Info("Awarding: " + offeredCoins);
        StudioDialog.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_GOLD, offeredCoins), TextStrings.Get(Google2u.Localization.rowIds.ID_THANK_YOU), new string[] { TextStrings.Get(Google2u.Localization.rowIds.ID_OK) }, true, null, TweenMe.ShowEffect.Scale0to1, StudioPivot.None, string.Empty, true);
        // The gems are added two seconds after the dialog shows; this call is not bound to
        // gameObject, so the OnDisable cancel that follows Hide does not stop it.
        LeanTween.delayedCall(2f, () => {
            AddingCoins(offeredCoins);
        });
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }
    private void AddingCoins(int offeredCoins)
    {
        GiftManager.Instance.AddGems(offeredCoins, ReasonLabel.RateGift);
    }

    void OnApplicationPause(bool pause)
    {
        // offeredCoins stays zero until OnEnable has run, so pauses before the dialog was ever
        // shown are ignored.
        if (offeredCoins == 0)
        {
            //Not fake check
            return;
        }
        if (pause)
        {
            // A pause within 7 seconds of the Rate tap counts as leaving to rate; before any tap
            // exitTime is the default date, so the gap is huge and the flag is cleared.
            if (DateTime.UtcNow.Subtract(exitTime).TotalSeconds < 7)
            {
                StudioLog.Dbg("game is paused by rate click button");

                addCoinsOnAppResume = true;
            }
            else
            {
                addCoinsOnAppResume = false;
            }
        }
        else
        {
            if (addCoinsOnAppResume)
            {
                StudioLog.Dbg("game resume time  = " + DateTime.UtcNow.Subtract(exitTime).TotalSeconds);

                // Leaving at the tap and resuming 12 seconds later awards the gems; resuming after
                // 8 seconds shows the fake-review toast.
                if (DateTime.UtcNow.Subtract(exitTime).TotalSeconds > RATE_ME_DELAY)
                {
                    AwardCoins();
                    UniRate.Instance.ratedThisVersion = true;
                    Hide();
                }
                else
                {
                    StudioLog.Warn("Faking for coins");
                    StudioToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_FAKE_REVIEW_TEXT), 8);
                    UniRate.Instance.ratedThisVersion = false;
                }
                StudioLog.Dbg("removing  addCoinsOnAppResume");

                // The flag is cleared so a later resume cannot award again without a new Rate tap.
                addCoinsOnAppResume = false;
            }
        }
    }
}
