using System;
using System.Collections.Generic;
using Studio;
using UnityEngine;

/// <summary>
/// The gem sales: every third day (UTC) the gem products give half as many gems again, from the
/// map level where sales open. The sales go into DailySale, which the shop and its footer read.
/// </summary>
public class SaleManager : StudioSingleton<SaleManager>
{
    const int SALE_PERCENT = 50;
    const int SALE_HOURS = 24;
    const int SALE_EVERY_DAYS = 3;
    const string PP_KEY_VIEWED = "SaleManager.Viewed";

    public void Initialize()
    {
        DailySale.ClearExpired();
        if (LevelPlayerPrefs.GetMaxUnlockedLevel() < UnlockManager.SaleButtonUnlockLevel || DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS) != null)
        {
            return;
        }
        DateTime today = DateTime.UtcNow.Date;
        if (IsSaleDay(today))
        {
            DailySale.AddActive(new DailySale.SaleInfo(SALE_PERCENT, DailySale.SaleInfo.Type.IN_APP_BONUS, today, SALE_HOURS));
        }
    }

    static bool IsSaleDay(DateTime day)
    {
        return (int)(day - DateTime.MinValue).TotalDays % SALE_EVERY_DAYS == 0;
    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        Initialize();
    }

    /// <summary>
    /// The extra percent of gems the running sale gives; 0 with no sale on.
    /// </summary>
    public int GetIAPSale()
    {
        DailySale.SaleInfo sale = DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS);
        return sale != null ? (int)sale.sale : 0;
    }

    public bool IsIAPSaleOn
    {
        get { return GetIAPSale() > 0; }
    }

    /// <summary>
    /// The player opened the shop during the sale.
    /// </summary>
    public void SaleViewed()
    {
        if (IsIAPSaleOn)
        {
            StudioPlayerPrefs.SetDate(PP_KEY_VIEWED, DateTime.UtcNow);
        }
    }

    /// <summary>
    /// The sales to come, for their notifications: the first sale day starting at or after each of
    /// the given hours from now, each sale once.
    /// </summary>
    public List<DailySale.SaleInfo> GetFutureSales(int[] hoursFromNow)
    {
        var sales = new List<DailySale.SaleInfo>();
        foreach (int hours in hoursFromNow)
        {
            DateTime from = DateTime.UtcNow.AddHours(hours);
            DateTime day = from.Date < from ? from.Date.AddDays(1) : from.Date;
            while (!IsSaleDay(day))
            {
                day = day.AddDays(1);
            }
            if (!sales.Exists(sale => sale.start == day))
            {
                sales.Add(new DailySale.SaleInfo(SALE_PERCENT, DailySale.SaleInfo.Type.IN_APP_BONUS, day, SALE_HOURS));
            }
        }
        return sales;
    }
}
