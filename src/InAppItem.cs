/*
 * A shop button for one store product. It shows the product's icon, localized price and gold
 * count, and refreshes them when enabled, when its product id changes, and when the billing
 * service connects. A second after each refresh it checks for an active store sale and animates
 * the count from the original reward up to the sale reward. Clicking it checks billing through
 * BuyDialog, then buys with the shop's source.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Studio;
// Add to shopping item

[RequireComponent(typeof(Button))]
public class InAppItem : StudioButtonInteractable
{
    public string productId;
    
    public TextMeshProUGUI price;
    public TextMeshProUGUI count;
    public TextMeshProUGUI preSaleCount;
    public Image icon;
    public SaleItem hangerDiscount;

    protected void Awake()
    {
        base.Awake();
        time = 7;
    }
    /// <summary>
    /// Changing the product immediately redraws the price, icon and count.
    /// </summary>
    public void SetBillingId(string id)
    {
        productId = id;
        Refresh();
    }

    protected void OnEnable()
    {
        base.OnEnable();
        // Removing the handler before adding it keeps a single subscription even if OnEnable runs
        // twice without OnDisable.
        UM_InAppPurchaseManager.Client.OnServiceConnected -= BillingInited;
        UM_InAppPurchaseManager.Client.OnServiceConnected += BillingInited;
        Refresh();
        hangerDiscount.gameObject.SetActive(false);
    }

    protected void OnDisable()
    {
        base.OnDisable();
        UM_InAppPurchaseManager.Client.OnServiceConnected -= BillingInited;
    }

    void BillingInited(UM_BillingConnectionResult res)
    {
        Refresh();
    }

    protected override void OnClick()
    {
        base.OnClick();
        StudioLog.Info("Buying item: " + productId);
        if(Studio.StudioSingleton<BuyDialog>.Instance.ShowEnableBilling())
        {
            return;
        }
        string source = "Shop";
        if(!string.IsNullOrEmpty(Studio.StudioSingletonSafe<ShopUI>.Instance.ShopSource))
        {
            source = Studio.StudioSingletonSafe<ShopUI>.Instance.ShopSource;
        }
        Studio.StudioSingleton<Studio.BillingManager>.Instance.Purchase(productId, source);
    }

    /// <summary>
    /// The price first shows the localized "Buy" text, and is replaced by the store price only when
    /// billing is connected and the product has a non-empty price. The count shows the reward
    /// before any sale.
    /// </summary>
    void Refresh()
    {
        preSaleCount.transform.parent.gameObject.SetActive(false);
        price.text = TextStrings.Get(Google2u.Localization.rowIds.ID_BUY);
        icon.sprite = Studio.StudioSingleton<BuyDialog>.Instance.GetItemIcon(productId);
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            UM_InAppProduct item = UM_InAppPurchaseManager.GetProductById(productId);
            if(item != null && !string.IsNullOrEmpty(item.LocalizedPrice))
            {
                price.text = item.LocalizedPrice;
            }
        }
        if (Studio.StudioSingleton<Studio.BillingManager>.HasInstance && count != null)
        {
              count.text = Studio.StudioSingleton<Studio.BillingManager>.Instance.GetOrigRewardNumber(productId).Gold.ToString();
        }

        // Sale display is deferred by one second of real time, so it still runs while game time is
        // stopped.
        LeanTween.delayedCall(gameObject, 1, ShowIAPSale).setUseEstimatedTime(true);
    }

    void ActivateHangers()
    {
        if(hangerDiscount != null)
        {
            hangerDiscount.SetSale(Studio.StudioSingleton<Studio.BillingManager>.Instance.GetDiscountPercentage(productId));
        }
    }

    /// <summary>
    /// Runs only while SaleManager reports a sale. The pre-sale count is shown, and the count
    /// tweens from the original reward to the sale reward.
    /// </summary>
    public void ShowIAPSale()
    {
        if (Studio.StudioSingleton<SaleManager>.Instance.GetIAPSale() > 0)
        {
            if (hangerDiscount != null)
            {
                hangerDiscount.SetSale(Studio.StudioSingleton<Studio.BillingManager>.Instance.GetDiscountPercentage(productId, false));
            }
            int iapNewCount = Studio.StudioSingleton<Studio.BillingManager>.Instance.GetRewardNumber(productId, false).Gold;
            int iapCount = Studio.StudioSingleton<Studio.BillingManager>.Instance.GetOrigRewardNumber(productId).Gold;
            preSaleCount.text = iapCount.ToString();
            preSaleCount.transform.parent.gameObject.SetActive(true);
            // Duration is the gold difference divided by 100, clamped to between 1.5 and 4
            // seconds. For example, 1000 to 1300 gives 3 seconds, 1000 to 1050 gives 1.5, and 1000
            // to 2000 gives 4.
            float duration = Mathf.Min(4,Mathf.Max(1.5f, ((iapNewCount - iapCount)) / 100.0f));
            LeanTween.value(gameObject, (val) =>
            {
                count.text = ((int)val).ToString();
            }, iapCount, iapNewCount, duration).setUseEstimatedTime(true);
        }
    }
}
