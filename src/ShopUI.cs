/*
 * Shop panel singleton. Show records where the shop was opened from as ShopSource, hides the host
 * characters and sale objects, sets the pivot if one is given, and animates the panel in. When
 * that tween completes, the hosts appear, and if an IAP sale is on, the sale objects and footer
 * follow after SALE_DELAY_TIME seconds. Close stops that pending delay, hides the footer and gem
 * counter, clears ShopSource and closes the panel.
 */
using UnityEngine;
using System.Collections;
using Studio;
using System.Collections.Generic;

public class ShopUI : StudioSingletonSafe<ShopUI> {
    public const float SALE_DELAY_TIME = 0.6f;
    public PlaneTweener myTweener;
    public TweenMe gemCounter;
    public GameObject[] saleObjs;
    public GameObject[] hosts;
    private RectTransform myRect;
    private int selectedHost;
    public Spine.Unity.SkeletonGraphic[] hostSkeletons;
    public TweenMe saleFooter;

    public string ShopSource { get; private set; }

    #region FlowFunctions

    private void Awake()
    {
        base.Awake();
        myRect = GetComponent<RectTransform>();
        myTweener.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
    }

    public void Show(string source, StudioPivot pivot=StudioPivot.None)
    {
        // Opening the shop marks the sale as viewed and starts billing when the purchase client is
        // not connected.
        StudioSingleton<SaleManager>.Instance.SaleViewed();
        if (!UM_InAppPurchaseManager.Client.IsConnected)
            StudioSingleton<BillingManager>.Instance.Initialize();
        // The source gets a prefix: "Banner" becomes "Shop.Banner", and null or empty becomes
        // "Shop".
        if (!string.IsNullOrEmpty(source)) {
            source = "Shop." + source;
        }
        else {
            source = "Shop";
        }
        ShopSource = source;

        foreach (GameObject g in hosts) {
            g.SetActive(false);
        }
        foreach (GameObject g in saleObjs) {
            g.SetActive(false);
        }
        if (pivot.IsNone() == false) {
            myRect.pivot = pivot.ToVector2();
        }
        myTweener.Show(ShowCompleted);
        gemCounter.gameObject.SetActive(true);
    }

    private void ShowCompleted() {
        // The tween can complete after this object is destroyed; Unity's overloaded null check
        // catches that.
        if (this == null) return;
        foreach (GameObject g in hosts) {
            g.SetActive(true);
        }
        if (StudioSingleton<SaleManager>.Instance.IsIAPSaleOn)
        {
            StartCoroutine(DelayEnableSale());
        }
    }

    IEnumerator DelayEnableSale() {
        yield return new WaitForSeconds(SALE_DELAY_TIME);
        saleFooter.Show();
        foreach (GameObject g in saleObjs) {
            g.SetActive(true);
        }
    }

    public void Close()
    {
        
        if (this == null) return;
        // Stops DelayEnableSale so the sale objects do not reappear after closing.
        StopAllCoroutines();
        if (saleFooter != null)
        {
            saleFooter.CloseDisable();
        }
        gemCounter.CloseDisable();
        ShopSource = string.Empty;

        if (myTweener != null)
        {
            myTweener.Close();
        }
    }

    private void OnDisable()
    {
        LeanTween.cancel(this.gameObject);
    }

    #endregion FlowFunctions

    #region OtherFunctions
    private void PlayAnimation(string animationName)
    {
        // Loops the named animation on track 0 of the selected host, and does nothing when its
        // AnimationState is null.
        if (hostSkeletons[selectedHost].AnimationState != null)
            hostSkeletons[selectedHost].AnimationState.SetAnimation(0, animationName, true);
    }
    #endregion OtherFunctions
}
