/*
 * Tracks the bonus level's cooldown and the rewards a bonus run has earned, keeping both in
 * ObscuredPrefs across sessions. The cooldown is an absolute Time.time deadline in nextHit, saved
 * as remaining seconds and rebuilt on load. A free start resets it, while a paid start keeps it
 * running. Counts gathered during a run become pending gift rewards when the run ends. Those
 * rewards stay stored until ClearAward removes them, which also happens whenever a new bonus level
 * starts.
 */
using System;
using System.Collections.Generic;
using Google2u;
using Studio;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Opencoding.CommandHandlers;

public class BonusLevelManager : StudioSingleton<BonusLevelManager>
{
	private const string PP_KEY_PENDING_GIFTS = "BonusLevelManager.PendingGifts";

    /// <summary>
    /// Static, so the flag is shared rather than held per instance.
    /// </summary>
    public static bool IsBonusLevelActive = false;
    int coinCount;
	int boosterCount;
	List<GiftManager.GiftReward>	bonusLevelRewards;

	public GiftManager.GiftType SelectedBoosterGift { get; private set; }

	public void Initialize()
	{
		LoadRewards();
		LoadRemainingTime();
	}

	protected override void Save()
	{
		base.Save();
		SaveRewards();
		SaveRemainingTime();
	}

	protected override void RefreshPause()
	{
		base.RefreshPause();
		// Resuming from pause reloads both the rewards and the remaining time from prefs.
		Initialize();
	}

	public void PaidBonusLevel()
	{
		// The paid start costs 50 gems times the adjust factor, the price the pre-roll shows, and
		// leaves the cooldown running.
		if (StudioSingleton<ItemManager>.Instance.TrySpendGems((int)(AppConfig.ConfigAdjustFactor * AppConfig.BONUS_LEVEL_COST),ReasonLabel.BonusLevelBuy))
		{
			BonusLevelStarted(false);
		}
		else
		{
			StudioSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP);
		}
	}

	public void BonusLevelStarted(bool resetTimer = true)
	{
		if(resetTimer)
		{
			ResetEventTime();
		}
		IsBonusLevelActive = true;
		StudioSingletonSafe<SELDAVEXLoading>.Instance.ShowLevelLoadingEffect(5);
		ClearAward();
	}

	public string GetRemainingSecondsString()
	{
		// Computes the elapsed whole minutes of the cooldown, not the remaining ones: with a 3600
		// s cooldown and 1500 s left it returns "35".
		return (( (int)(AppConfig.GetBonusLevelTime() - GetRemainingSeconds())) / 60+"");
	}

	#region Save/Load Logic

	private void LoadRewards()
	{
		bonusLevelRewards = StudioJsonConvert.DeserializeObscuredPrefs<List<GiftManager.GiftReward>>(PP_KEY_PENDING_GIFTS);
	}

	private void SaveRewards()
	{
		// With nothing collected, the stored rewards are left as they are.
		if (coinCount == 0 && boosterCount == 0)
		{
			return;
		}
		// Any earlier pending list is replaced rather than added to. The counts are zeroed after
		// writing so a later Save does not write them again.
		bonusLevelRewards = new List<GiftManager.GiftReward>();
		if(coinCount != 0)
		{
			bonusLevelRewards.Add(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, coinCount, ReasonLabel.BonusLevelBuy));
		}
		if(boosterCount != 0)
		{
			bonusLevelRewards.Add(new GiftManager.GiftReward(SelectedBoosterGift, boosterCount, ReasonLabel.BonusLevelBuy));
		}
		
		StudioLog.Info("BonusLevelManager: Saving bonus level rewards: " + bonusLevelRewards.ToStudioString());
		ObscuredPrefs.SetString(PP_KEY_PENDING_GIFTS, StudioJsonConvert.Serialize(bonusLevelRewards));

		coinCount = 0;
		boosterCount = 0;
	}

    #endregion

    public void StartBonusLevel()
    {
	    GlobalData.SetCurrentBonusLevel();
		// Picks the booster type that boost bubbles pay out for this run; it is also the gift type
		// saved with the booster count.
		SelectedBoosterGift = StudioSingleton<GiftManager>.Instance.GetRandomGift(false, false, false).type;
		Debug.Log(SelectedBoosterGift);
        coinCount = 0;
        boosterCount = 0;
    }

    public void EndBonusLevel(int coin, int boost)
	{
		coinCount = coin;
		boosterCount = boost;
        IsBonusLevelActive = false;

        SaveRewards();
    }

    public void AddCoin(int number = 1)
	{
		coinCount += number;
	}

	public void AddBooster(int number = 1)
	{
		boosterCount += number;
	}

	public void ClearAward()
	{
		bonusLevelRewards = null;
		ObscuredPrefs.DeleteKey(PP_KEY_PENDING_GIFTS);
	}

	public bool IsRewardAvailable()
	{
		return bonusLevelRewards != null && bonusLevelRewards.Count > 0;
	}

	/// <summary>
	/// Reloads from prefs on every call. IsRewardAvailable reads only the in-memory list.
	/// </summary>
	public List<GiftManager.GiftReward> GetBonusLevelReward()
	{
        LoadRewards();
		return bonusLevelRewards;
	}

	#region Timer & Liveline

	private const string PLAY_TIME_REMAINING_KEY = "BonusLevelManager.PlayTimeRemaining";
	float	nextHit;

	public float GetRemainingSeconds()
	{
		return nextHit - Time.time;
	}

	public string GetRemainingTimeString(string readyText = null)
	{
		// The cast truncates, so with 0.9 s left the count is already 0 and readyText is returned
		// when one is given.
		int remainingSeconds = (int)GetRemainingSeconds();
		if (remainingSeconds <= 0 && readyText != null)
		{
			return readyText;
		}
		return new TimeSpan(0, 0, remainingSeconds).ToStudioString();
	}

	public bool IsAvailable()
	{
		return Time.time > nextHit;
	}

	public void ResetEventTime()
	{
		nextHit = Time.time + AppConfig.GetBonusLevelTime();
	}

	void LoadRemainingTime()
	{
		// With nothing saved, the default clamps to the full cooldown, so a first launch waits the
		// whole period. A saved negative value clamps to 0 and makes the bonus available at once.
		float remainingTime = ObscuredPrefs.GetFloat(PLAY_TIME_REMAINING_KEY, int.MaxValue);
		nextHit = Time.time + Mathf.Clamp(remainingTime, 0, AppConfig.GetBonusLevelTime());
	}

	void SaveRemainingTime()
	{
		ObscuredPrefs.SetFloat(PLAY_TIME_REMAINING_KEY, GetRemainingSeconds());
	}

	#endregion

}
