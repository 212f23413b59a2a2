/*
 * Describes timed sales and keeps one static list of them for the whole process. SaleInfo holds a
 * sale's amount, type, and UTC start and end. It works out whether the sale is valid, active,
 * waiting or expired, and builds the notification title and body. The static methods add, remove
 * and prune sales and pick the largest active sale of a type. The queries skip sales that are not
 * active, but those sales stay in the list until ClearExpired or Remove takes them out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio
{
    public class DailySale
    {
        [Serializable]
        public class SaleInfo
        {
            public enum Type { NONE, BONUS_MULTIPLIER, IN_APP_BONUS }

            /// <summary>
            /// For BONUS_MULTIPLIER this is a multiplier shown as "{0}x"; for IN_APP_BONUS it is a
            /// percentage.
            /// </summary>
            public float sale;
            public Type saleType;

            /// <summary>
            /// start and end are compared with DateTime.UtcNow, so they are expected in UTC.
            /// </summary>
            public DateTime start;
            public DateTime end;

            /// <summary>
            /// The default is type NONE, starting two hours ago and lasting one hour, so it has
            /// already ended and also fails IsValid.
            /// </summary>
            public SaleInfo() : this(0, Type.NONE, DateTime.UtcNow.AddHours(-2), 1)
            {
            }

            public SaleInfo(float sale, Type saleType, DateTime start, int hoursDuration) 
                : this(sale, saleType, start, start.AddHours(hoursDuration))
            {
            }

            public SaleInfo(float sale, Type saleType, DateTime start, DateTime end)
            {
                this.sale = sale;
                this.saleType = saleType;
                this.start = start;
                this.end = end;
            }

            public bool IsActive()
            {
                // Both bounds are exclusive, so a sale is not active at exactly its start or end.
                return IsValid() && DateTime.UtcNow > start && DateTime.UtcNow < end;
            }

            public bool IsValid()
            {
                if(saleType == Type.NONE)
                {
                    return false;
                }

                // Both real sale types need a positive amount; zero or a negative amount makes the
                // sale invalid.
                if(saleType == Type.IN_APP_BONUS && sale <= 0)
                {
                    return false;
                }

                if (saleType == Type.BONUS_MULTIPLIER && sale <= 0)
                {
                    return false;
                }

                return true;
            }

            public bool IsExpired()
            {
                return DateTime.UtcNow > end;
            }

            public bool IsWaiting()
            {
                return DateTime.UtcNow < start;
            }

            /// <summary>
            /// Returns zero for sales that are waiting, expired or invalid, so callers need no
            /// separate check.
            /// </summary>
            public TimeSpan TimeRemaining()
            {
                if (IsActive())
                {
                    return end.Subtract(DateTime.UtcNow);
                }
                else
                {
                    return TimeSpan.Zero;
                }
            }

            public string NotificationLargeIcon()
            {
                return string.Empty;
            }

            public string NotificationTitle()
            {
                if(saleType == Type.BONUS_MULTIPLIER)
                {
                    return string.Format("{0}x Bonus Now", sale.ToString());
                }
                else if(saleType == Type.IN_APP_BONUS)
                {
                    return string.Format("{0}% " + TextStrings.Get(Google2u.Localization.rowIds.ID_SALE_NOTIF_TITLE), sale.ToString());
                }
                else
                {
                    StudioLog.Error("NotificationTitle: Invalid saletype: " + this.ToString());

                    return "Bubble Ice Pop";
                }
            }

            public string NotificationMessage()
            {
                // hours is the whole length of the sale, not the time left, truncated; 90 minutes
                // gives 1 hour.
                int hours = (int)end.Subtract(start).TotalHours;
                string durationStr = hours.ToString() + (hours == 1 ? " hour" : " hours");

                // From 48 hours on, whole days are shown: 72 hours gives "3 days" and 60 gives "2
                // days", while 47 stays "47 hours".
                if(hours >= 48)
                {
                    int days = hours / 24;
                    durationStr = days.ToString() + (days == 1 ? " day" : " days");
                }
                
                if (saleType == Type.BONUS_MULTIPLIER)
                {
                    return string.Format("{0}x Bonus coins. {1} remaining.", sale.ToString(), durationStr);
                }
                else if (saleType == Type.IN_APP_BONUS)
                {
                    // One of three localized texts is picked at random and filled with the sale
                    // amount truncated to an integer, so 49.9 becomes 49.
                    return TextStrings.GetFmt(StudioRandom.pickRandom(
                        Google2u.Localization.rowIds.ID_SALE_NOTIF_DESC,
                        Google2u.Localization.rowIds.ID_SALE_NOTIF_DESC_1,
                        Google2u.Localization.rowIds.ID_SALE_NOTIF_DESC_2
                    ), ((int)sale).ToString());
                }
                else
                {
                    StudioLog.Error("NotificationMessage: Invalid saletype: " + saleType);

                    return TextStrings.Get(Google2u.Localization.rowIds.ID_LOVE);
                }
            }
           
            public override string ToString()
            {
                return string.Format("[SaleInfo] sale:{0}, saleType:{1}, start:{2}, end:{3}", sale, saleType, start, end);
            }
        }

        /// <summary>
        /// The list is static and shared by every caller; DailySale instances hold no state of
        /// their own.
        /// </summary>
        private static List<SaleInfo> sales = new List<SaleInfo>();

        public DailySale()
        {
        }

        /// <summary>
        /// Only a sale that is active right now is added. A future sale passed here is rejected and
        /// false is returned.
        /// </summary>
        public static bool AddActive(SaleInfo sale)
        {
            if(sale != null && sale.IsActive())
            {
                Add(sale);

                return true;
            }

            return false;
        }

        public static void Add(SaleInfo sale)
        {
            StudioLog.Info("Added sale: " + sale);

            sales.Add(sale);
        }

        public static void Remove(SaleInfo sale)
        {
            sales.Remove(sale);
        }

        public static void ClearExpired()
        {
            for (int i = 0; i < sales.Count; i++)
            {
                // After RemoveAt, the next item shifts into index i, so i is stepped back to check
                // that item too. Only end is tested, so invalid sales that have not ended stay in
                // the list.
                if (sales[i].end < DateTime.UtcNow)
                {
                    sales.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Lists active sales, each followed by " , ", including after the last one; returns an
        /// empty string when none are active.
        /// </summary>
        public static string PrintActiveSales()
        {
            string str = string.Empty;

            foreach (var sale in sales)
            {
                if (sale.IsActive())
                {
                    str = str + sale.ToString() + " , ";
                }
            }

            return str;
        }

        /// <summary>
        /// Returns 0 when no active sale of the type exists. Because valid amounts are positive, 0
        /// means there is no such sale.
        /// </summary>
        public static float GetMaxSaleValue(SaleInfo.Type saleType)
        {
            float saleMax = 0f;

            foreach (var sale in sales)
            {
                if (sale.IsActive() && sale.saleType == saleType && sale.sale > saleMax)
                {
                    saleMax = sale.sale;
                }
            }

            return saleMax;
        }

        /// <summary>
        /// Returns null for an empty list or when nothing active matches. On equal amounts the
        /// earlier sale in the list is kept, because only a strictly larger amount replaces it.
        /// </summary>
        public static SaleInfo GetLargestSale(SaleInfo.Type saleType)
        {
            if (sales == null || sales.Count == 0)
            {
                return null;
            }

            SaleInfo largestSale = null;

            foreach (var sale in sales)
            {
                if (sale.IsActive() && sale.saleType == saleType)
                {
                    if (largestSale == null)
                    {
                        largestSale = sale;
                    }
                    else if (sale.sale > largestSale.sale)
                    {
                        largestSale = sale;
                    }
                }
            }

            return largestSale;
        }
    }
}
