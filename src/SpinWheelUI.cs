/*
 * Runs the spin wheel panel. It picks each spin's prize before the wheel turns, hands out the
 * reward when the wheel stops, and sells extra spins for gems on a rising price ladder. Check is
 * the shared refresh: it reloads the ladder position from ObscuredPrefs and grants the 24-hour
 * free spin when due, which resets the ladder. It then shows the buy button when no spins are
 * left, or arms the wheel. The wheel reports back through OnTapDownOnWheel, OnWheelStarted, which
 * spends the spin, and OnWheelFinished, which rewards and calls Check again, while StudioUpdate
 * polls the timer and locks closing during a spin.
 */
using BubbleShootAndRescue.LobbySceneController;
using CodeStage.AntiCheat.ObscuredTypes;
using Google2u;
using PathologicalGames;
using Studio;
using System.Collections.Generic;
using UnityEngine;

public class SpinWheelUI : StudioUpdater
{
    public LuckyWheel                   wheel;
    public TweenMe                      buySpinButton;
    public StudioText                   spinNowText;
    public StudioText                   nextFreeSpinText;
    public StudioText                   buySpinPrice;
    public StudioButtonInteractable     close;

    /// <summary>
    /// The key and period are shared with SpinWheelButton, so a free spin granted by either one
    /// restarts the same timer.
    /// </summary>
    public const string MY_EVENT_KEY    = "SpinWheelEvent";
    public const int    MY_EVENT_HOURS  = 24;

    /// <summary>
    /// Set on tap down and cleared when the wheel finishes; while true, EnableSpin does nothing and
    /// the close button stays disabled.
    /// </summary>
    private bool        isWheelSpinning = false;

    [SerializeField]   private   Transform  spawnPoint;
    [SerializeField]   private   GameObject spinWheelNotification;
    [SerializeField]   private   PlaneTweener spinUITween;
    
    /// <summary>
    /// Position in AppConfig.SPIN_WHEEL_COST, saved under BUY_INDEX_KEY so the price survives
    /// restarts and SpinWheelButton can reset it to 0.
    /// </summary>
    private             int                 buyIndex;
    public              const string        BUY_INDEX_KEY   = "SpinWheelUI.buyIndex";
    /// <summary>
    /// Multiplier applied to every spin price, read once in Awake.
    /// </summary>
    private             float               configAdjustFactor = 1.0f;

    private void Awake()
    {
        // SetEnableSpinTimer reaches through nextFreeSpinText to its parent, so it is only called
        // here when that reference is set.
        if (nextFreeSpinText != null) {
            SetEnableSpinTimer(false); 
        }            
        configAdjustFactor = AppConfig.ConfigAdjustFactor;
        Check();
    }

    public void EnableSpin()
    {
        // The prize is chosen before the wheel moves and passed as the target section, so the
        // wheel lands on a result already decided.
        if (ItemManager.Spins > 0 && isWheelSpinning == false)
        {
            GiftManager.GiftType finalGift = GetExpectedPrize();            
            int section = GetSection(finalGift);
            wheel.Initialize(section, OnTapDownOnWheel, OnWheelStarted, OnWheelFinished);            
        }
    }

    private GiftManager.GiftType GetExpectedPrize()
    {
        // Only the gift type is kept; the amount is worked out in GetMyQuantity once the wheel
        // stops.
        return StudioSingleton<GiftManager>.Instance.GetRandomGift(true, 
                                                                   true, 
                                                                   true).type;
    }

    private int GetMyQuantity(GiftManager.GiftType myGiftType)
    {
        switch(myGiftType)
        {
            // Gems are drawn at random from the first-gift table until the first spin wheel gift
            // has been given, then from the regular table.
            case GiftManager.GiftType.GEMS: return StudioRandom.pickRandom(GiftUI.IsFirstGift(ReasonLabel.SpinWheelGift) ? AppConfig.FirstGoldGift.GoldGiftSpinWheel : AppConfig.GoldGiftSpinWheel);
            // Lives top up to the cap: with cap 5 and 2 lives the prize is 3; at or above the cap
            // it is still 1.
            case GiftManager.GiftType.LIFE: return Mathf.Max(1, ItemManager.CapOfLife - ItemManager.Lifes);
        }

        return 1;
    }

    /// <summary>
    /// GetPrize and GetSection are inverse maps between wheel sections 0 to 7 and gift types, so a
    /// change to one must be mirrored in the other; unknown input logs and falls back to GEMS or
    /// section 0.
    /// </summary>
    public GiftManager.GiftType GetPrize(int section)
    {
        switch (section)
        {
            case 0: return GiftManager.GiftType.GEMS;
            case 1: return GiftManager.GiftType.JACKPOT;
            case 2: return GiftManager.GiftType.PLUSBALL;
            case 3: return GiftManager.GiftType.BOMB;
            case 4: return GiftManager.GiftType.ARROW;
            case 5: return GiftManager.GiftType.SNAKE;
            case 6: return GiftManager.GiftType.LIFE;
            case 7: return GiftManager.GiftType.COLORFUL;
        }

        StudioLog.Error("SpinWheelUI.GetPrize : Invalid section: " + section);
        return GiftManager.GiftType.GEMS;
    }

    public int GetSection(GiftManager.GiftType gift)
    {
        switch (gift)
        {
            case GiftManager.GiftType.GEMS:     return 0;
            case GiftManager.GiftType.JACKPOT:  return 1;
            case GiftManager.GiftType.PLUSBALL: return 2;
            case GiftManager.GiftType.BOMB:     return 3;
            case GiftManager.GiftType.ARROW:    return 4;
            case GiftManager.GiftType.SNAKE:    return 5;
            case GiftManager.GiftType.LIFE:     return 6;
            case GiftManager.GiftType.COLORFUL: return 7;
        }

        StudioLog.Error("SpinWheelUI.GetSection : Invalid GiftType: " + gift);
        return 0;
    }

    private void OnTapDownOnWheel()
    {
        isWheelSpinning = true;
        // Tap down locks the close button at once, before the wheel reports that it has started.
        close.IsInteractable = false;
    }

    private void OnWheelStarted()
    {
        isWheelSpinning = true;
        spinNowText.Set(string.Empty);
        // The spin is spent when the wheel starts, not when it lands.
        StudioSingleton<ItemManager>.Instance.SpendSpin(1);
    }

    private GiftManager.GiftReward newGiftReward(GiftManager.GiftType giftType)
    {
        return new GiftManager.GiftReward(giftType, GetMyQuantity(giftType), ReasonLabel.SpinWheelGift);
    }

    private void OnWheelFinished(int section)
    {
        GiftManager.GiftType rewardGiftType = GetPrize(section);
        StudioLog.Warn("OnWheelFinished.Reward: " + rewardGiftType);

        // reward special gift type
        if (rewardGiftType == GiftManager.GiftType.GEMS)
        {
            // A GEMS landing pays three gifts together through GiftUI: lives, gems and one random
            // unlocked boost; every other section pays one gift from spawnPoint.
            List<GiftManager.GiftReward> rewardList = new List<GiftManager.GiftReward>();

            // reward 1
            rewardList.Add(newGiftReward(GiftManager.GiftType.LIFE));

            // reward 2
            rewardList.Add(newGiftReward(GiftManager.GiftType.GEMS));

            // reward 3
            rewardList.Add(CheckUnlockedGift());

            StudioSingletonScene<GiftUI>.Instance.GiveGifts(rewardList);
        }
        else
        {
            // not special gift type => give only one gift
            GiftManager.GiftReward reward = newGiftReward(rewardGiftType);
            // The reward amount is computed now, so a life prize reflects the lives held at the
            // moment the wheel stops.
            StudioSingleton<GiftManager>.Instance.GiveGift(reward, spawnPoint.position);
        }

        // The flag is cleared before Check so EnableSpin can arm the next spin when spins remain.
        isWheelSpinning = false;
        Check();
        spinNowText.Set(TextStrings.Get(Localization.rowIds.ID_SPIN_NOW));
    }

    private GiftManager.GiftReward CheckUnlockedGift()
    {
        // Only boosts from these five that the player has unlocked can be the third GEMS reward.
        List<GiftManager.GiftType> rewardsList = new List<GiftManager.GiftType>();

        if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Bomb))       { rewardsList.Add(GiftManager.GiftType.BOMB);       }
        if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Arrow))      { rewardsList.Add(GiftManager.GiftType.ARROW);      }
        if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Snake))      { rewardsList.Add(GiftManager.GiftType.SNAKE);      }
        if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.PlusBalls))  { rewardsList.Add(GiftManager.GiftType.PLUSBALL);   }
        if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Magic))      { rewardsList.Add(GiftManager.GiftType.COLORFUL);   }

        return newGiftReward(StudioRandom.pickRandom(rewardsList));
    }

    private void Check()
    {
        // The index is reread because SpinWheelButton may have reset the saved value while this
        // panel was idle.
        ReadBuyIndex();
        if (StudioSingleton<StudioEventManager>.Instance.IsReady(MY_EVENT_KEY, true))
        {
            StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(MY_EVENT_KEY, MY_EVENT_HOURS);
            AddFreeSpin();
        }

        if (ItemManager.Spins == 0)
        {
            // With no spins the current ladder price is shown on the buy button.
            buySpinPrice.Set(GetSpinPrice().ToString());
            buySpinButton.Show(null);
        }
        else
        {
            buySpinButton.Close(() => {
                // The close callback can run after the panel or button has been destroyed, so
                // Unity's null checks guard the deactivation.
                if (this != null && buySpinButton != null) {
                    buySpinButton.gameObject.SetActive(false);
                }
            });
            EnableSpin();
            SetEnableSpinTimer(false);
        }

    }

    public void BuySpinClicked()
    {
        int price = GetSpinPrice();

        // Gems are taken first; on success the ladder advances and Check rearms the wheel,
        // otherwise the diamond shop opens.
        if(StudioSingleton<ItemManager>.Instance.TrySpendGems(price, ReasonLabel.SpinWheelBuy) == true)
        {
            AddPurchasedSpin();
            Check();
        }
        else
        {
            StudioSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "SpinWheel", StudioPivot.None, -1);
        }
    }

    protected override void StudioUpdate()
    {
        base.StudioUpdate();

        // Polling each update lets the free spin arrive while the panel stays open.
        if(StudioSingleton<StudioEventManager>.Instance.IsReady(MY_EVENT_KEY, false))
        {
            Check();
        }
        
        // The countdown and notification show only when no spins are held and no spin is running.
        if (ItemManager.Spins > 0 || isWheelSpinning == true)
        {
            SetEnableSpinTimer(false); 
        }
        else
        {
            SetEnableSpinTimer(true);
            nextFreeSpinText.Set(TextStrings.GetFmt(Localization.rowIds.ID_WHEEL_FREE_SPIN, StudioSingleton<StudioEventManager>.Instance.GetTimeRemaining(MY_EVENT_KEY).ToStudioString()));
        }

        // This overrides OnTapDownOnWheel's lock each update, keeping close disabled exactly while
        // a spin runs.
        close.IsInteractable = (isWheelSpinning == false);
    }

    private void AddFreeSpin()
    {
        // A free spin resets the ladder to its first price and saves that.
        buyIndex = 0;
        StudioSingleton<ItemManager>.Instance.AddSpin(1, true); 
        BuyIndexChanged();
    }

    private void AddPurchasedSpin()
    {
        // Each purchase moves the price one step up the ladder.
        buyIndex++;
        StudioSingleton<ItemManager>.Instance.AddSpin(1, false); 
        BuyIndexChanged();
    }

    private int GetSpinPrice()
    {
        // The index is clamped so buying past the end keeps the last price: with three costs, an
        // index of 5 becomes 2 in memory, and it is saved on the next purchase or free spin.
        if (buyIndex >= AppConfig.SPIN_WHEEL_COST.Length)
        {
            buyIndex = AppConfig.SPIN_WHEEL_COST.Length - 1;
        }
        // The cast truncates: a factor of 1.5 on a cost of 25 gives 37.
        return (int)(configAdjustFactor * AppConfig.SPIN_WHEEL_COST[buyIndex]);
    }

    private void BuyIndexChanged()
    {
        ObscuredPrefs.SetInt(BUY_INDEX_KEY, buyIndex);
    }

    private void ReadBuyIndex()
    {
        buyIndex = ObscuredPrefs.GetInt(BUY_INDEX_KEY, 0);
    }

    private void SetEnableSpinTimer(bool value)
    {
        // The countdown's parent container and the notification badge are always toggled together.
        nextFreeSpinText         .transform.parent.gameObject.SetActive(value);
        spinWheelNotification    .SetActive(             value); 
    }
    
    public void Show() {
        spinUITween.Show(null);
    }
    
    public void CloseSpinWheel()
    {
        // The wheel's button is forced off before the panel's close tween disables it.
        wheel.ForceButtonStatus(false);
        spinUITween.CloseDisable();
    }
}
