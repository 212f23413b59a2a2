/*
 * Keeps the player's lives, gems and spins in static fields, stores them through ObscuredPrefs and
 * fires LifeChanged/GemsChanged/SpinsChanged after each save. Initialize must run first: it
 * registers the life-refill timer event, loads the life cap and seeds defaults when any key is
 * missing. Lives are clamped to CapOfLife, and refill timing comes from EVENT_LIFE_TIMER in
 * StudioEventManager. Infinite life is an end time compared against UnbiasedTime's UTC clock.
 * AddLife, FullLife and SpendLife reschedule the "lives full" local notification; AddSpin can
 * reschedule the spin-wheel one.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Studio;
using SA.Common.Pattern;
using System;
using UnityEngine;

public class ItemManager : StudioSingleton<ItemManager>
{
    public const int MAX_INFINITE_LIFE_HOURS = 100;

    /// <summary>
    /// Defaults to 4 and is replaced by the stored value in Initialize; only IncrementCapOfLife
    /// raises it.
    /// </summary>
    public static int CapOfLife = 4;
    public static int Lifes = 0;
    public static int Gems = 0;
    public static int Spins = 0;

    public const string EVENT_LIFE_TIMER = "ItemManager.EVENT_LIFE_TIMER";

    private const float LIFE_TIMER_SEC = AppConfig.LIFE_TIMER_SEC;
    private const string PP_KEY_CAP_OF_LIFE = "CapOfLife";
    private const string PP_KEY_LIFES = "Lifes";
    private const string PP_KEY_GEMS = "Gems";
    private const string PP_KEY_SPINS = "Spins";
    private const string InfiniteLifeKey = "InfiniteLifeKey";

    /// <summary>
    /// End of the unlimited-lives window in UTC; DateTime.MinValue means none, so HasInfiniteLife
    /// is false.
    /// </summary>
    private DateTime infiniteLifeTill = DateTime.MinValue;

    //notification
    private int? lifeNotificationId;
    /// <summary>
    /// Local time when the currently scheduled full-life notification fires;
    /// SetLifeFullNotification compares against it to skip rescheduling.
    /// </summary>
    private DateTime lastFullTime = DateTime.MinValue;
    private int? spinNotificationId;

    /// <summary>
    /// These start as empty lambdas so the Save methods can invoke them without null checks;
    /// listeners attach with +=.
    /// </summary>
    public static Action LifeChanged = () => { };
    public static Action GemsChanged = () => { };
    public static Action SpinsChanged = () => { };

    public DateTime UtcNow { get { return UnbiasedTime.Instance.UtcNow(); } } 

    public void Initialize()
    {
        StudioEventManager.Instance.RegisterEvent(EVENT_LIFE_TIMER, 0, LIFE_TIMER_SEC);
        CapOfLife = ObscuredPrefs.GetInt(PP_KEY_CAP_OF_LIFE, 4);

        // If any one of the three keys is missing, all three are rewritten. Even an existing gem
        // count is overwritten with 0 when only the lives or spins key is absent.
        if (!ObscuredPrefs.HasKey(PP_KEY_GEMS) || !ObscuredPrefs.HasKey(PP_KEY_LIFES) || !ObscuredPrefs.HasKey(PP_KEY_SPINS))
        {
            Gems = 0;
            Spins = 0;

            // set player prefs
            Lifes = CapOfLife;
            SaveGems();
            SaveLife();
            SaveSpins();
        }

        // These are read back from storage after seeding, so the statics always match what was
        // saved.
        Gems = ObscuredPrefs.GetInt(PP_KEY_GEMS);
        Lifes = ObscuredPrefs.GetInt(PP_KEY_LIFES);
        Spins = ObscuredPrefs.GetInt(PP_KEY_SPINS);

        infiniteLifeTill = StudioObscuredPrefs.GetDate(InfiniteLifeKey, DateTime.MinValue);
    }

    public void AddSpin(int count = 1, bool resetNotification = true) {
        StudioLog.Warn("Adding Spin: " + count);

        // A spin is only added when none is held; e.g. with Spins at 1, AddSpin(2) leaves it at 1
        // and plays no sound.
        if (Spins > 0)
        {
            StudioLog.Warn(" Rejecting spin: I already have spin and you are adding again");
            return;
        }

        Spins += count; 
        SaveSpins();

        StudioSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(StudioSingletonSafe<BaseManager>.Instance.sfxReward.fullLife);

        if (resetNotification)
        {
            ScheduleSpinWheelNotification();
        }
    }

    public void SpendSpin(int count) {
        // When there aren't enough spins, SpendSpin only logs and Spins stays unchanged.
        if (Spins >= count)
        {
            Spins -= count;
            SaveSpins();
        }
        else
        {
            StudioLog.Error("Cannot spend spins. Spending " + count + " spins out of " + Spins);
        }
    }

    public void AddGems(int count, ReasonLabel reasonLabel) {
        StudioLog.Warn($"Adding Gems: {count} Reason: {reasonLabel}");
        StudioGoogleAnalytics.Client.SendEventHit(PP_KEY_GEMS, "Added", reasonLabel.ToString(), count);
        StudioFirebaseAnalytics.SendCurrencyAddedHit(count, reasonLabel.ToString());

        Gems += count;
        StudioSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(StudioSingletonSafe<BaseManager>.Instance.sfxReward.coinAdded);
        SaveGems();
        StudioSingleton<GameServiceManager>.Instance.ReportRich(Gems);

        // setUseEstimatedTime makes the 1.5 s delay use real time, so the toast still appears
        // while Time.timeScale is 0.
        LeanTween.delayedCall(1.5f, () => {
            StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_GOLD, count), 2.5f);
        }).setUseEstimatedTime(true);
    }

    public void AddGemsFromServer(int count, ReasonLabel reasonLabel)
    {
        StudioLog.Warn($"Adding Gems: {count} Reason: {reasonLabel}");
        StudioGoogleAnalytics.Client.SendEventHit(PP_KEY_GEMS, "Added", reasonLabel.ToString(), count);
        StudioFirebaseAnalytics.SendCurrencyAddedHit(count, reasonLabel.ToString());
        // This replaces the total rather than adding to it, and skips the sound, toast and
        // ReportRich that AddGems does.
        Gems = count;
        SaveGems();
    }

    public bool TrySpendGems(int count, ReasonLabel reasonLabel) {
        return TrySpendGems(count, reasonLabel.ToString());
    }

    public bool TrySpendGems(int count, string reasonLabel)
    {
        // Returns false with no change and no analytics when the balance is short; only a
        // successful spend is reported.
        if (Gems >= count)
        {
            StudioGoogleAnalytics.Client.SendEventHit(PP_KEY_GEMS, "Spend", reasonLabel, count);
            StudioFirebaseAnalytics.SendCurrencySpendHit(count, reasonLabel);
            Gems -= count;
            SaveGems();
            return true;
        }

        return false;
    }

    public bool HasInfiniteLife {
        get
        {
            return infiniteLifeTill > UtcNow;
        }
    }

    public void SetInfinite(float minutes) {
        // An expired window restarts from now, while an active one is extended. The result is
        // capped at 100 hours ahead; e.g. 90 h left plus 1200 minutes gives 110 h, which is
        // clamped to 100 h. Lives are then refilled and the end time persisted.
        if (infiniteLifeTill < UtcNow)
        {
            infiniteLifeTill = UtcNow;
        }
        infiniteLifeTill = infiniteLifeTill.AddMinutes(minutes);
        if (infiniteLifeTill > UtcNow.AddHours(MAX_INFINITE_LIFE_HOURS))
        {
            infiniteLifeTill = UtcNow.AddHours(MAX_INFINITE_LIFE_HOURS);
        }
        FullLife();
        StudioObscuredPrefs.SetDate(InfiniteLifeKey, infiniteLifeTill);
    }

    public TimeSpan GetInfiniteTimeRemaining() {
        // Negative when the window has ended or was never set.
        return infiniteLifeTill - UtcNow;
    }

    public void AddLife(int num = 1, bool resetTimer = false, bool toast = false) {
        StudioLog.Warn("Adding life : " + num);
        Lifes += num;
        // Lives are clamped to the cap; e.g. with cap 4 and 3 lives, AddLife(2) gives 4.
        if (Lifes > CapOfLife)
        {
            Lifes = CapOfLife;
        }

        if (resetTimer)
        {
            // Restarts the refill countdown from the full LIFE_TIMER_SEC.
            StudioSingleton<StudioEventManager>.Instance.ResetRegisterEvent(EVENT_LIFE_TIMER, LIFE_TIMER_SEC);
        }

        if (toast)
        {
            LeanTween.delayedCall(1.5f, () => {
                StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_LIFE, num), 2);
            }).setUseEstimatedTime(true);
        }
           
        SaveLife();
        SetLifeFullNotification();
    }

    public void IncrementCapOfLife(int count, bool showToast = false) {

        if (showToast && StudioSingletonSafe<StudioToast>.HasInstance)
        {
            StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_LIFE, count), 4);
        }

        // Only the cap grows here, and the current lives stay as they are, so IsLifeFull turns
        // false until lives are refilled.
        CapOfLife += count;
        ObscuredPrefs.SetInt(PP_KEY_CAP_OF_LIFE, CapOfLife);
    }

    public void FullLife() {
        StudioSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(StudioSingletonSafe<BaseManager>.Instance.sfxReward.fullLife);

        Lifes = CapOfLife;
        SaveLife();
        SetLifeFullNotification();
    }

    public int GetLife() {
        // Clamps and persists a stored count above the cap.
        if (Lifes > CapOfLife)
        {
            Lifes = CapOfLife;
            SaveLife();
        }
        return Lifes;
    }

    public bool IsLifeFull() {
        // Uses equality, so a count above the cap reads as not full until GetLife clamps it.
        return Lifes == CapOfLife;
    }

    public void SpendLife(int count)
    {
        // Lives are not spent while infinite life is active.
        if (HasInfiniteLife)
        {
            return;
        }

        if (Lifes >= count)
        {
            // Spending from full restarts the refill timer so the first refill counts from this
            // moment.
            if (Lifes == CapOfLife)
            {
                StudioSingleton<StudioEventManager>.Instance.ResetRegisterEvent(EVENT_LIFE_TIMER, LIFE_TIMER_SEC);
            }
            Lifes -= count;

            SaveLife();
            SetLifeFullNotification();
        }
        else
        {
            StudioLog.Error("Cannot spend life,no life");
        }
    }

    protected override void Save()
    {
        base.Save();
        SaveLife();
        SaveGems();
        SaveSpins();
    }

    private void SaveGems()
    {
        // Negative totals are stored as 0. Only gems force PlayerPrefs.Save here; SaveLife and
        // SaveSpins leave the flush to other code.
        if (Gems < 0)
        {
            Gems = 0;
        }

        ObscuredPrefs.SetInt(PP_KEY_GEMS, Gems);
        PlayerPrefs.Save();   
        GemsChanged();
    }

    private void SaveLife()
    {
        if (Lifes < 0)
        {
            Lifes = 0;
        }

        ObscuredPrefs.SetInt(PP_KEY_LIFES, Lifes);
        LifeChanged();
    }

    private void SaveSpins()
    {
        if (Spins < 0)
        {
            Spins = 0;
        }

        ObscuredPrefs.SetInt(PP_KEY_SPINS, Spins);
        SpinsChanged();
    }

    public TimeSpan GetTimeToFullLife()
    {
        if (IsLifeFull())
        {
            return default(TimeSpan);
        }

        double extraSeconds = 0;
        // Each missing life beyond the one in progress adds a full interval; e.g. cap 4 and 1 life
        // gives 2 × LIFE_TIMER_SEC plus what remains on the current timer.
        if (Lifes < CapOfLife)
        {
            extraSeconds = (CapOfLife - Lifes - 1) * LIFE_TIMER_SEC;
        }

        return StudioSingleton<StudioEventManager>.Instance.GetTimeRemaining(EVENT_LIFE_TIMER).Add(TimeSpan.FromSeconds(extraSeconds));
    }

    private void SetLifeFullNotification()
    {
        // The notification applies only below 3 lives, a fixed threshold independent of CapOfLife;
        // at 3 or more any pending one is cancelled.
        if (Lifes >= 3)
        {
            CancelLifeNotification();
            return;
        }

        // The whole missing count is multiplied by the interval, without subtracting time already
        // elapsed on the running timer; e.g. cap 4 and 2 lives gives 2 intervals.
        double startIn = (CapOfLife - Lifes) * LIFE_TIMER_SEC; //seconds for full life notification

        // If the new target is within 30 s of the target already scheduled, the existing
        // notification is kept.
        double diff = lastFullTime.Subtract(DateTime.Now).TotalSeconds;
        if (Math.Abs(startIn - diff) < 30)
        {
            return;
        }

        CancelLifeNotification();
        lastFullTime = DateTime.Now.AddSeconds(startIn);

        if (StudioSingleton<StudioSetting>.HasInstance && StudioSingleton<LocalNotifications>.HasInstance && StudioSingleton<StudioSetting>.Instance.userSetting.notificationOn && StudioSingleton<StudioSetting>.Instance.userSetting.lifeNotificationOn)
        {
            // Scheduling needs both singletons and both settings switched on; otherwise the old
            // notification has been cancelled and none replaces it.
            lifeNotificationId = StudioSingleton<LocalNotifications>.Instance.ScheduleFullLife((int)startIn);
        }
    }

    private void CancelLifeNotification()
    {
        // The id is not cleared after cancelling, so a later call may cancel the same id again.
        if (lifeNotificationId.HasValue && Singleton<UM_NotificationController>.HasInstance)
        {
            Singleton<UM_NotificationController>.Instance.CancelLocalNotification(lifeNotificationId.Value);
        }
    }

    private void ScheduleSpinWheelNotification()
    {
        double seconds = StudioSingleton<StudioEventManager>.Instance.GetTimeRemaining(SpinWheelUI.MY_EVENT_KEY).TotalSeconds;
        // Under a minute left on the spin-wheel timer, no notification is scheduled and any
        // previous one is kept.
        if (seconds < 60)
        {
            return;
        }

        if (spinNotificationId.HasValue)
        {
            Singleton<UM_NotificationController>.Instance.CancelLocalNotification(spinNotificationId.Value);
        }

        if (StudioSingleton<StudioSetting>.HasInstance && StudioSingleton<LocalNotifications>.HasInstance && StudioSingleton<StudioSetting>.Instance.userSetting.notificationOn && StudioSingleton<StudioSetting>.Instance.userSetting.spinNotificationOn)
        {
            spinNotificationId = StudioSingleton<LocalNotifications>.Instance.ScheduleSpinWheel((int)seconds);
        }
    }
}
