/*
 * Footer label that shows the largest active in-app bonus sale with its remaining time, or a
 * generic buy message when no sale is active. It shows an enable-purchases message while the
 * purchase client is disconnected, and it refreshes on every StudioUpdate tick.
 */
using Studio;
using UnityEngine;

public class SaleFooter : StudioUpdater
{
    StudioText saleFooterText;

    private DailySale.SaleInfo topSale;

    private const string format = "+{0}% {1} {2}";

    public static string GetInAppSaleMessage(DailySale.SaleInfo sale)
    {
        if (sale != null && sale.IsActive())
        {
            // A sale of 50 gives "+50% " followed by the localized sale label and the remaining
            // time.
            return string.Format(format, sale.sale, TextStrings.Get(Google2u.Localization.rowIds.ID_SALE_FOOTER), sale.TimeRemaining().ToStudioString());
        }
        else
        {
            return TextStrings.Get(Google2u.Localization.rowIds.ID_BUY_BIG);
        }
    }

    private void Awake()
    {
        saleFooterText = GetComponentInChildren<StudioText>();
    }

    private void OnEnable()
    {
        base.OnEnable();

        // The sale is picked only when the object is enabled. Once it expires, IsActive fails and
        // the buy message shows until the object is enabled again.
        topSale = DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS);
    }

    protected override void StudioUpdate()
    {
        base.StudioUpdate();

        if(!UM_InAppPurchaseManager.Client.IsConnected)
        {
            saleFooterText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_ENABLE_IAP));
            return;
        }

        saleFooterText.Set(GetInAppSaleMessage(topSale));
    }
}
