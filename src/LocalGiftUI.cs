/*
 * Drives the map button for the timed local gift. Start locks the button below an unlock level and
 * gives every image the lock or unlock material; when unlocked, StudioUpdate polls PlayGiftManager
 * each tick until the gift is available. A click when ready builds three rewards, distinct where
 * possible, and opens the gift window; GiveSelectedGift then awards one of them by index. A click
 * earlier shows a dialog with the remaining time. Giving a gift clears the ready state, resets
 * PlayGiftManager and passes the reward to GiftManager.
 */
using Studio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using rowIds = Google2u.Localization.rowIds;

public class LocalGiftUI : StudioUpdater
{

    [SerializeField]
    UnicodeManualText timerText;

    [SerializeField]
    Image icon;

    [SerializeField]
    Animation anim;

    [SerializeField]
    FreeGiftUI giftWindowUI;

    [SerializeField]
    Material unlockMaterial;

    [SerializeField]
    Material lockMaterial;

    [SerializeField]
    GameObject footer;

    bool isGiftReady = false;

    bool isLocked = false;

    GiftManager.GiftReward[] rewards;

    public GiftManager.GiftReward[] Rewards
    {
        get { return rewards; }
    }

    // Use this for initialization
    void Start()
    {
        // Test builds never lock; with an unlock level of 10 and highest unlocked level 9, the
        // button is locked.
        isLocked = !AppConfig.TEST && UnlockManager.Instance.MaxLevelUnlocked < UnlockManager.LocalGiftUnlockLevel;

        List<Image> images = new List<Image>(GetComponentsInChildren<Image>(true));
        // GetComponent may return null here, which the null check in the next step skips.
        images.Add(GetComponent<Image>());

        images.ForEach(x => { if (x != null) { x.material = isLocked ? lockMaterial : unlockMaterial; } });

        footer.SetActive(!isLocked);
        anim.enabled = false;

        GetComponent<Button>().enabled = !isLocked;

        // A locked button skips ResetGift, and StudioUpdate also ignores it, so its timer text is
        // never updated.
        if (isLocked) { return; }

        ResetGift();
    }


    protected override void StudioUpdate()
    {
        if (!isGiftReady && !isLocked)
        {
            // Once ready, isGiftReady stops this polling until GiveGift clears it.
            if (PlayGiftManager.Instance.IsAvailable())
            {
                MarkGiftAsReady();
            }
            else
            {
                timerText.SetPlain(PlayGiftManager.Instance.GetRemainingTimeString());
            }
        }


    }

    void ResetGift()
    {
        anim.enabled = false;
        anim.transform.localScale = Vector3.one;

        timerText.transform.parent.gameObject.SetActive(true);
    }

    void MarkGiftAsReady()
    {
        isGiftReady = true;
        anim.enabled = true;
        // Hides the timer's parent while the gift is ready; ResetGift shows the same object again.
        timerText.transform.parent.gameObject.SetActive(false);
        timerText.SetUnicode(TextStrings.Get(rowIds.ID_READY));
     
    }

    void AwardGift()
    {
        // GiveSelectedGift indexes this array, so AwardGift must run first and the selected index
        // must be below its length of three.
        rewards = GetLocalGifts();
        giftWindowUI.Show();
    }

    public void ButtonClicked()
    {
        StudioGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", "MapLocalGift");
        StudioFirebaseAnalytics.SendButtonHit("LocalGift", "MapButton");
        if (isGiftReady)
        {
            AwardGift();
        }
        else
        {
            StudioDialog.Instance.Show
                   (TextStrings.GetFmt(rowIds.ID_NEXT_GIFT_IN, PlayGiftManager.Instance.GetRemainingTimeString()),
                   TextStrings.Get(rowIds.ID_TREASURE),
                   null,
                   true,
                    icon: SpriteLoader.Instance.others.giftBox);
        }

    }

    public void GiveSelectedGift(int selected, Vector3 position,System.Action onAwarded = null)
    {
        var gift = rewards[selected];

        GiveGift(gift, position,onAwarded);
    }

    void GiveRandomGift(Vector3? initialPos = default(Vector3?))
    {
        var gift = NewLocalGift();

        GiveGift(gift, initialPos);
    }

    void GiveGift(GiftManager.GiftReward gift, Vector3? initialPos = default(Vector3?), System.Action onAwarded = null)
    {
        // Clearing isGiftReady resumes the availability polling in StudioUpdate.
        isGiftReady = false;
        ResetGift();
        PlayGiftManager.Instance.Reset();

        GiftManager.Instance.GiveGift(gift, initialPos,onAwarded);
    }

    public GiftManager.GiftReward[] GetLocalGifts(int n = 3)
    {
        GiftManager.GiftReward[] values = new GiftManager.GiftReward[n];
        for (int i = 0; i < values.Length; i++)
        {
            // Each slot is redrawn while it equals an earlier slot, at most 5 draws; after the
            // fifth draw a duplicate is kept, so the result is not always distinct.
            int tryNo = 0;
            bool sameGift = false;
            do
            {
                values[i] = NewLocalGift();
                sameGift = false;
                for (int j = 0; j < i; j++)
                {
                    if (values[i].IsSameValue(values[j]))
                    {
                        sameGift = true;
                        break;
                    }
                }
                tryNo++;
            }
            while (sameGift && tryNo < 5);
        }

        // Shuffling changes the order after the duplicate checks are done.
        values.Shuffle();

        return values;
    }

    GiftManager.GiftReward NewLocalGift()
    {
        var gift = GiftManager.Instance.GetRandomGift(false, true);

        gift.quantity = GetMyQuantity(gift.type);

        gift.reason = ReasonLabel.LocalGift;

        return gift;
    }

    int GetMyQuantity(GiftManager.GiftType myGiftType)
    {
        switch (myGiftType)
        {
            case GiftManager.GiftType.GEMS:
                // Gems get a random amount from the configured range, using the first-gift range
                // when this is the first local gift; every other type gives 1.
                return (GiftUI.IsFirstGift(ReasonLabel.LocalGift) ? AppConfig.FirstGoldGift.GoldGiftLocal : AppConfig.GoldGiftLocal).pickRandom();
            default:
                return 1;
        }
    }
}
