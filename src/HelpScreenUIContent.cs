/*
 * Builds and shows the help screen's scrolling list. It holds three boost headers and rows, a
 * level-up row and eight bubble rows, 19 items in all. The list is built on first Show and rebuilt
 * whenever the language changes. Close tweens the panel out and destroys this whole object, so
 * HelpScreenUI creates a fresh one next time.
 */
using System.Collections.Generic;
using Google2u;
using UnityEngine;
using Studio;

public class HelpScreenUIContent : MonoBehaviour
{
    public PlaneTweener myTweener;

    public ScrollableItemsManager manager;

    List<ScrollableItem> bubbleItems = new List<ScrollableItem>();

    /// <summary>
    /// Shown in this order under the bubbles header.
    /// </summary>
    static readonly BubbleType[] validBubbleTypes = new BubbleType[]
    {
        BubbleType.BLACK_STONE,
        BubbleType.THUNDERBALL,
        BubbleType.STAR_BUBBLE,
        BubbleType.FROST_BUBBLE,
        BubbleType.STONE_BUBBLE,
        BubbleType.SKELETON_BUBBLE,
        BubbleType.MUSHROOM,
        BubbleType.SMILEY_BUBBLE,
    };

    static readonly BoostType[] validPreLevelBoostTypes = new BoostType[]
    {
        BoostType.Arrow,
        BoostType.ThreeBubbles,
        BoostType.PlusBalls
    };

    static readonly BoostType[] validPowerupBoostTypes = new BoostType[]
    {
        BoostType.Bomb,
        BoostType.Magic,
        BoostType.Snake,
        BoostType.RowBomb
    };

    public void Awake()
    {
        if (myTweener == null)
        {
            myTweener = GetComponentInChildren<PlaneTweener>();
        }
        // Starts hidden until Show.
        myTweener.gameObject.SetActive(false);
        // Removed before adding so that a second Awake cannot register the handler twice.
        TextStrings.LanguageChanged -= InitializeNow;
        TextStrings.LanguageChanged += InitializeNow;
    }

    private void OnDestroy()
    {
        TextStrings.LanguageChanged -= InitializeNow;
    }

    /// <summary>
    /// Builds only when the list is empty; later Shows reuse it until a language change rebuilds
    /// it.
    /// </summary>
    private void Initialize()
    {
        if (bubbleItems.Count == 0)
        {
            InitializeNow();
        }
    }

    private void InitializeNow()
    {
        bubbleItems.Clear();
        var header = new ScrollableItem();
        header.sprite = null;
        header.text = TextStrings.Get(Localization.rowIds.ID_BOOSTER_TITLE);
        header.isHeader = true;
        bubbleItems.Add(header);
        foreach (var _boostType in validPreLevelBoostTypes)
        {
            var item = new ScrollableItem();
            item.sprite = SpriteLoader.Instance.GetBoostIconSprite(_boostType);
            // An unlocked boost shows its name and description. A locked one shows the unlock text
            // followed by that boost's entry in boostUnlockMap.
            item.text = UnlockManager.Instance.IsUnlocked(_boostType)
                ? _boostType.GetName() + ": " + _boostType.GetDescription()
                : TextStrings.Get(Localization.rowIds.ID_UNLOCK_TEXT) + ": " + UnlockManager.Instance.boostUnlockMap[_boostType];
            item.isUnlock = UnlockManager.Instance.IsUnlocked(_boostType);
            bubbleItems.Add(item);
        }

        header = new ScrollableItem();
        header.sprite = null;
        header.text = TextStrings.Get(Localization.rowIds.ID_POWERUPS);
        header.isHeader = true;
        bubbleItems.Add(header);

        // Not a header: a regular row with its own icon, always shown as unlocked.
        var levelUpHeader = new ScrollableItem();
        levelUpHeader.sprite = SpriteLoader.Instance.GetLevelUpIcon();
        levelUpHeader.text = TextStrings.Get(Localization.rowIds.ID_LEVEL_UP_DESCRIPTION);
        levelUpHeader.isUnlock = true;
        bubbleItems.Add(levelUpHeader);

        foreach (var _boostType in validPowerupBoostTypes)
        {
            var item = new ScrollableItem();
            item.sprite = SpriteLoader.Instance.GetBoostIconSprite(_boostType);
            item.text = UnlockManager.Instance.IsUnlocked(_boostType)
                ? _boostType.GetName() + ": " + _boostType.GetDescription()
                : TextStrings.Get(Localization.rowIds.ID_UNLOCK_TEXT) + ": " + UnlockManager.Instance.boostUnlockMap[_boostType];
            item.isUnlock = UnlockManager.Instance.IsUnlocked(_boostType);
            bubbleItems.Add(item);
        }

        header = new ScrollableItem();
        header.sprite = null;
        header.text = TextStrings.Get(Localization.rowIds.ID_BUBBLES);
        header.isHeader = true;
        bubbleItems.Add(header);

        foreach (var _bubbleType in validBubbleTypes)
        {
            var item = new ScrollableItem();
            item.sprite = SpriteLoader.Instance.GetBubbleSprite(_bubbleType);
            item.text = NewBallHelper.GetBubbleName(_bubbleType) + ": " + NewBallHelper.GetBubbleHelp(_bubbleType);
            item.isUnlock = true;
            bubbleItems.Add(item);
        }
    }

    public void Show(HelpScreenUI.TabType tab)
    {
        Initialize();

        switch (tab)
        {
            case HelpScreenUI.TabType.BALLS:
                manager._Show(bubbleItems);
                break;
            default:
                StudioLog.Error(gameObject.name + " Unknown tab type: " + tab);
                break;
        }

        myTweener.gameObject.SetActive(true);
        myTweener.Show();
    }

    public void Close()
    {
        // Unity reports an already destroyed object as null, so a second Close returns here.
        if (this == null)
        {
            return;
        }

        if (myTweener != null)
        {
            myTweener.Close(() =>
            {
                // Removes the whole content object, and HelpScreenUI.Check then reloads the prefab
                // on the next Show.
                DestroyImmediate(gameObject);
            });
        }
    }
}
