/*
 * The life refill popup. Show and the life-changed event both run CheckLifeStatus, which switches
 * between a full-life layout and a refill layout with a gem price. Each update tick refreshes the
 * countdown to full life, and BuyLife spends the price last shown, grants a full set of lives and
 * closes shortly after.
 */
using rowIds = Google2u.Localization.rowIds;
using Spine.Unity;
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class BuyLifeUI : StudioUpdater
{
    public StudioText costText;
    public StudioText lifeCount;
    public StudioText timerStatement;
    public StudioText description;
    public GameObject buyButton;

    [SerializeField] SkeletonGraphic host;
    [SerializeField] StudioText titleText;
    PlaneTweener tweener;
    RectTransform myRect;

    public GameObject heartTimer;
    public GameObject heartNotification;
    public GameObject heartPurchase;
    public RectTransform popupPosition;

    private int offeredCost;
    /// <summary>
    /// Read once in Awake, so later config changes do not reach GetCost while this object lives.
    /// </summary>
    private float configAdjustFactor = 1;

    [SerializeField] StudioText timerTxt;
    void Awake()
    {
        myRect = GetComponent<RectTransform>();
        tweener = GetComponent<PlaneTweener>();
        configAdjustFactor = AppConfig.ConfigAdjustFactor;
    }

    void OnEnable()
    {
        base.OnEnable();
        // Removing first keeps a single subscription when the object is enabled again.
        ItemManager.LifeChanged -= CheckLifeStatus;
        ItemManager.LifeChanged += CheckLifeStatus;
    }

    void OnDisable()
    {
        base.OnDisable();
        ItemManager.LifeChanged -= CheckLifeStatus;
    }

    /// <summary>
    /// The layout and price are refreshed before the tween starts. A None pivot leaves the current
    /// pivot unchanged.
    /// </summary>
    public void Show(StudioPivot pivot = StudioPivot.None)
    {
        CheckLifeStatus();
        if(!pivot.IsNone())
        {
            myRect.pivot = pivot.ToVector2();
        }
        tweener.Show();
    }

    void CheckLifeStatus()
    {
        Debug.Log(ItemManager.Instance);
        Debug.Log(description);
        Debug.Log(heartTimer);
        Debug.Log(heartNotification);
        Debug.Log(heartPurchase);
        Debug.Log(popupPosition);
        Debug.Log(titleText);
        Debug.Log(lifeCount);

        // With full lives the timer, notification and purchase parts are hidden and the popup
        // moves to y 430; otherwise they are shown and it sits at y 665.
        if (ItemManager.Instance.IsLifeFull())
        {
            description.Set(TextStrings.Get(rowIds.ID_LIFE_FULL));
            heartTimer.gameObject.SetActive(false);
            heartNotification.gameObject.SetActive(false);
            heartPurchase.gameObject.SetActive(false);
            popupPosition.anchoredPosition = new Vector2(0, 430);
            titleText.Set(TextStrings.Get(rowIds.ID_FULL_LIFE));
        }
        else
        {
            titleText.Set(TextStrings.Get(rowIds.ID_REFILL_LIFE));
            if (ItemManager.Instance.GetLife() == 0)
            {
                description.Set(TextStrings.Get(rowIds.ID_OUT_OF_LIVES));
            }
            else
            {
                description.Set(TextStrings.Get(rowIds.ID_BUY_FULL_LIFE_TEXT));
            }
            // offeredCost is only refreshed here, so without a cost text BuyLife uses whatever
            // price was set before.
            if (costText != null)
            {
                offeredCost = GetCost();
                costText.Set(offeredCost.ToString());
            }
            heartTimer.gameObject.SetActive(true);
            heartNotification.gameObject.SetActive(true);
            heartPurchase.gameObject.SetActive(true);
            popupPosition.anchoredPosition = new Vector2(0, 665);
        }

        // Shows the current lives over the cap, for example "3/5".
        lifeCount.Set(ItemManager.Lifes + "/" + ItemManager.CapOfLife);
    }
    protected override void StudioUpdate()
    {
        timerStatement.Set(TextStrings.Get(rowIds.ID_TIME_TO_FULL));
        timerTxt.Set(ItemManager.Instance.GetTimeToFullLife().ToStudioString());
    }

    public void Close()
    {
        if (this != null && tweener != null)
            tweener.Close();
    }

    public void BuyLife()
    {
        // offeredCost comes from the last refill layout.
        if (ItemManager.Instance.TrySpendGems(offeredCost, ReasonLabel.LifeBuy))
        {
            GiftManager.Instance.AddLife(ItemManager.CapOfLife, ReasonLabel.LifeBuy);
            // Closes one second after a successful purchase, timed with estimated real time rather
            // than scaled game time.
            LeanTween.delayedCall(gameObject, 1, Close).setUseEstimatedTime(true);
        }
        else
        {
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Life");
        }
    }

    /// <summary>
    /// The price is truncated: a factor of 0.75 on a cost of 99 gives 74.25, so 74.
    /// </summary>
    int GetCost()
    {
        return (int)(configAdjustFactor * AppConfig.FULL_LIFE_COST);
    }
}
