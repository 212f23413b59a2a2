/*
 * Flies a reward icon from the screen to its counter, then grants the reward through GiftManager.
 * It keeps the gifts still in flight in a list that Save writes to ObscuredPrefs, so that gifts
 * cut off by a quit can be read back and given again. Awake loads that list and Start replays it
 * through GiveGifts. GiveGift adds the gift to the list, picks a mover template and target by gift
 * type, opens the top bar or the boost panel, and clones the mover. When the clone arrives, the
 * callback awards the gift, drops it from the list, saves, and schedules the panels to close.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Studio;

public class GiftUI : StudioSingletonScene<GiftUI>
{
    /// <summary>
    /// Mover templates cloned once per gift; each must carry a StudioAudioSource and a MoveMe
    /// component, because GiveGift reads both without a null check.
    /// </summary>
    public GameObject gemMover;
    public GameObject lifeMover;
    public GameObject bombMover;
    public GameObject colorfulMover;
    public GameObject arrowMover;
    public GameObject fireballMover;
    public GameObject snakeMover;
    public GameObject plusBallMover;

    /// <summary>
    /// Targets handed to the cloned mover's MoveMe.destination, one for each gift type.
    /// </summary>
    public Transform gemDestination;
    public Transform lifeDestination;
    public Transform bombDestination;
    public Transform colorfulDestination;
    public Transform arrowDestination;
    public Transform fireballDestination;
    public Transform snakeDestination;
    public Transform plusballDestination;

    public TweenMe giftBoostUI;
    public GameObject layover;
    public TopBar giftTopBar;

    /// <summary>
    /// Flight time set on every cloned mover.
    /// </summary>
    public const float TRAVEL_TIME = 0.734f;
    /// <summary>
    /// Sideways spacing in world units between gifts given together by GiveGifts.
    /// </summary>
    private const float GIFT_X_DELTA = 1.25f;

    private const string PP_KEY_PENDING_GIFTS = "GiftUI.PendingGifts";

    /// <summary>
    /// Gifts whose animation has started but whose award callback has not run yet. An entry is
    /// added before the animation and removed after the award or on an invalid type.
    /// </summary>
    List<GiftManager.GiftReward> pendingRewards = new List<GiftManager.GiftReward>();

    /// <summary>
    /// A single flag shared by all gifts in flight: every GiveGift sets it, and any completion
    /// clears it.
    /// </summary>
    bool isAwardingGift;

    void Awake()
    {
        base.Awake();
        layover.SetActive(false);
        // Loaded in Awake so the list is ready when Start calls AwardPendingGifts.
        ReadPendingGifts();
    }

    /// <summary>
    /// Gifts cut off by a quit are given again once the gift UI is up.
    /// </summary>
    void Start()
    {
        AwardPendingGifts();
    }

    public bool IsNotAwardingGift()
    {
        return !isAwardingGift;
    }

    /// <summary>
    /// Copies the list and clears it before giving, because GiveGift adds each gift back to
    /// pendingRewards; iterating the live list would also grow it. Returns true only when there was
    /// at least one gift.
    /// </summary>
    public bool AwardPendingGifts()
    {
        if (pendingRewards != null && pendingRewards.Count > 0)
        {
            StudioLog.Warn("User have pending gifts: " + pendingRewards.ToStudioString());
            var gifts = new List<GiftManager.GiftReward>(pendingRewards);
            pendingRewards.Clear();
            GiveGifts(gifts);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fans the gifts out around this object's position. Index i maps to offsets 0, -1, +1, -2, +2
    /// and so on: i=1 gives (2)/2=1, negated because it is odd; i=3 gives 4/2=2, giving -2. Times
    /// 1.25 that is 0, -1.25, +1.25, -2.5 and +2.5 world units on x.
    /// </summary>
    public void GiveGifts(List<GiftManager.GiftReward> myGiftsList)
    {
        var first = true;
        for (int i = 0; i < myGiftsList.Count; i++)
        {
            var giftIndex = (i + 1) / 2;
            if (i % 2 != 0)
            {
                giftIndex = -giftIndex;
            }

            var gift = myGiftsList[i];
            var giftPos = transform.position + giftIndex * GIFT_X_DELTA * Vector3.right;
            // Only the first gift of the batch plays its sound, so the batch is heard once.
            var giftSFX = first;

            GiveGift(gift, giftPos, null, false, giftSFX);
            first = false;
        }
    }

    private const string FIRST_GIFT_GIVEN_KEY = "GiftUI.FIRST_GIFT_GIVEN_KEY";

    /// <summary>
    /// The key is the constant followed by the reason enum's name, so each reason keeps its own
    /// flag. It stays false until a GEMS gift with that reason passes through GiveGift.
    /// </summary>
    public static bool IsFirstGift(ReasonLabel reasonLabel)
    {
        return !StudioPlayerPrefs.GetBool(FIRST_GIFT_GIVEN_KEY + reasonLabel);
    }

    /// <summary>
    /// Plays gift animation then awards.
    /// </summary>
    public void GiveGift(GiftManager.GiftReward mygift, Vector3? initialPos = null, Action onAwarded = null, bool unscaledTime = false, bool giftSound = true)
    {
        isAwardingGift = true;
        AddGiftToPending(mygift);

        // Only gem gifts mark the reason as having had its first gift. Other types leave the flag
        // unset.
        if (IsFirstGift(mygift.reason) && mygift.type == GiftManager.GiftType.GEMS)
        {
            StudioPlayerPrefs.SetBool(FIRST_GIFT_GIVEN_KEY + mygift.reason, true);
        }

        GameObject gui = null;
        Transform giftDestination = null;
        var isGiftTop = false;
        var isGiftBoost = false;

        switch (mygift.type)
        {
            case GiftManager.GiftType.GEMS:
                gui = gemMover;
                giftDestination = gemDestination;
                isGiftTop = true;
                break;

            case GiftManager.GiftType.LIFE:
                gui = lifeMover;
                giftDestination = lifeDestination;
                isGiftTop = true;
                break;

            case GiftManager.GiftType.BOMB:
                gui = bombMover;
                giftDestination = bombDestination;
                isGiftBoost = true;
                break;

            case GiftManager.GiftType.COLORFUL:
                gui = colorfulMover;
                giftDestination = colorfulDestination;
                isGiftBoost = true;
                break;

            case GiftManager.GiftType.ARROW:
                gui = arrowMover;
                giftDestination = arrowDestination;
                isGiftBoost = true;
                break;

            case GiftManager.GiftType.PLUSBALL:
                gui = plusBallMover;
                giftDestination = plusballDestination;
                isGiftBoost = true;
                break;

            case GiftManager.GiftType.SNAKE:
                gui = snakeMover;
                giftDestination = snakeDestination;
                isGiftBoost = true;
                break;

            // Any other type (JACKPOT, UNKNOWN) ends here before the animation starts; the gift
            // leaves pending, as there is nothing to award.
            default:
                StudioLog.Error("Invalid gift: " + mygift.ToString());
                RemoveGiftFromPending(mygift);
                isAwardingGift = false;
                return;
        }

        // Set on the template before cloning, so the clone inherits the enabled state.
        gui.GetComponent<StudioAudioSource>().enabled = giftSound;

        if (isGiftTop)
        {
            giftTopBar.ShowGift();
        }

        if (isGiftBoost)
        {
            giftBoostUI.Show();
        }

        Action action = delegate
        {
            // Unity reports a destroyed component as equal to null. If this UI is gone before the
            // icon lands, nothing is awarded and the gift stays in pendingRewards.
            if (this != null)
            {
                StudioSingleton<GiftManager>.Instance.AwardGiftImmediately(mygift);
                RemoveGiftFromPending(mygift);
                // The saved list loses it too, or the next scene's gift UI would give it again.
                Save();
                Awarded(isGiftTop, isGiftBoost, mygift.reason, unscaledTime);
                if (onAwarded != null)
                    onAwarded();
            }
        };

        var instantiateGift = Instantiate(gui);
        MoveMe me = instantiateGift.GetComponent<MoveMe>();
        me.destination = giftDestination;

        // worldPositionStays is false, so the clone keeps the template's local placement under
        // this transform unless initialPos moves it below.
        me.transform.SetParent(transform, false);
        me.travelTime = TRAVEL_TIME;
        instantiateGift.SetActive(true);
        if (initialPos != null)
        {
            instantiateGift.transform.position = initialPos.Value;
        }

        // Purchased gifts are granted after half a second, without waiting for their icon's flight.
        if (mygift.reason != ReasonLabel.Purchased)
        {
            // For every reason but Purchased, the mover shows the real quantity and fires the
            // award when its flight ends.
            me.Show(mygift.quantity, action, unscaledTime);
        }
        else
        {
            me.Show(1, null, unscaledTime);
            LeanTween.delayedCall(0.5f, action);
        }

        layover.SetActive(true);
    }

    /// <summary>
    /// Schedules the top bar and boost panel to close 1.5 seconds after an award, hides the
    /// layover, and asks for an ad only for spin-wheel, quest and local gifts.
    /// </summary>
    void Awarded(bool closeTopGiftUI, bool closeBoostUI, ReasonLabel reason, bool unscaledTime = true)
    {
        if (closeTopGiftUI)
        {
            //close the gift resources top UI

            LeanTween.delayedCall(giftTopBar.gameObject, 1.5f, () =>
            {
                giftTopBar.Reset();
            }).setUseEstimatedTime(unscaledTime);
        }

        if (closeBoostUI)
        {
            //close the gift boost UI

            LeanTween.delayedCall(giftBoostUI.gameObject, 1.5f, () =>
            {
                giftBoostUI.CloseDisable();
            }).setUseEstimatedTime(unscaledTime);
        }

        layover.SetActive(false);

        // Delay in seconds passed to each ad request below.
        var isAdsDelayForGift = 1f; //Timed Ads by location

        if (reason == ReasonLabel.SpinWheelGift)
        {
            StudioSingleton<AdvLocationManager>.Instance.ShowAd(AdLocation.SPIN_WHEEL, isAdsDelayForGift);
        }
        else if (reason == ReasonLabel.QuestGift)
        {
            StudioSingleton<AdvLocationManager>.Instance.ShowAd(AdLocation.QUEST_COMPLETE, isAdsDelayForGift);
        }
        else if (reason == ReasonLabel.LocalGift)
        {
            StudioSingleton<AdvLocationManager>.Instance.ShowAd(AdLocation.LOCAL_GIFT, isAdsDelayForGift);
        }

        isAwardingGift = false;
    }

    #region Pending gifts
    private void AddGiftToPending(GiftManager.GiftReward mygift)
    {
        pendingRewards.Add(mygift);
    }

    /// <summary>
    /// Presence is tested by Id, but removal itself goes through List.Remove. A gift with no
    /// matching Id is only logged.
    /// </summary>
    private void RemoveGiftFromPending(GiftManager.GiftReward myGift)
    {
        if (pendingRewards.Any(x => x.Id == myGift.Id))
        {
            pendingRewards.Remove(myGift);
        }
        else
        {
            StudioLog.Error("RemoveGiftFromPending gift does not exist: " + myGift + " [in] " + pendingRewards.ToStudioString());
        }
    }

    /// <summary>
    /// Writes the whole pending list as JSON under PP_KEY_PENDING_GIFTS, after the base class's own
    /// save.
    /// </summary>
    protected override void Save()
    {
        base.Save();
        StudioLog.Info("GiftUI: Saving pending gifts: " + pendingRewards.ToStudioString());
        ObscuredPrefs.SetString(PP_KEY_PENDING_GIFTS, StudioJsonConvert.Serialize(pendingRewards));
    }
    #endregion

    /// <summary>
    /// A missing or empty string leaves the empty list from the field initializer. JSON that
    /// deserializes to null is logged and replaced with a new empty list.
    /// </summary>
    private void ReadPendingGifts()
    {
        var serialized = ObscuredPrefs.GetString(PP_KEY_PENDING_GIFTS);
        if (!string.IsNullOrEmpty(serialized))
        {
            pendingRewards = StudioJsonConvert.Deserialize<List<GiftManager.GiftReward>>(serialized);
            if (pendingRewards == null)
            {
                StudioLog.Error("User Setting is null");
                pendingRewards = new List<GiftManager.GiftReward>();
            }
        }
    }

    public void ShowTopBar()
    {
        giftTopBar.ShowGift();
    }

    public void HideTopBar()
    {
        giftTopBar.Reset();
    }
}
