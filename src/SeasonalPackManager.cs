/*
 * Tracks seasonal packs: whether a seasonal event is running, the time left in the Christmas sale,
 * and a purchased flag per pack stored in ObscuredPrefs under the key from GetPPKey.
 * GetSaleTimeRemaining returns text only for the Christmas pack while IsChristmas is true. As
 * written, IsChristmas and IsIndependence always return false, so it returns an empty string.
 */
using System;
using Studio;

public class SeasonalPackManager : StudioSingleton<SeasonalPackManager>
{
    private const int JAN_LAST_DATE = 5;
    #region SeasonalEvents
    public bool IsChristmas { get { return IsChristmasFunc(); } }
    private bool IsChristmasFunc()
    {
        return false;
    }
    #endregion SeasonalEvents

    #region ChristmasSale
    public TimeSpan GetChristmasSaleTimeRemaining()
    {
        // The sale ends on January JAN_LAST_DATE: in January that day falls in this year, in any
        // other month in next year. After January 5 the end stays in the current year, so the span
        // is negative.
        int year = DateTime.Now.Month == 1 ? DateTime.Now.Year : DateTime.Now.Year + 1;
        DateTime end = new DateTime(year, 1, JAN_LAST_DATE);
        return end - DateTime.Now;
    }
    #endregion ChristmasSale

    #region IndependenceSale
    public bool IsIndependence { get { return false; } }
    

    #endregion IndependenceSale
    #region CommonFunc
    public string GetSaleTimeRemaining(PackType pack)
    {
        if (IsChristmas && pack == PackType.CHRISTMAS)
        {
            return GetChristmasSaleTimeRemaining().ToStudioString();
        }
        else
            return string.Empty;
    }

    public bool IsPackPurchased(PackType pack)
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(GetPPKey(pack), false);
    }

    public void SetPackPurchased(PackType pack)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(GetPPKey(pack), true);
    }

    private string GetPPKey(PackType pack)
    {
        switch (pack)
        {
            case PackType.WELCOME:
                return "WelcomePurchased";
            case PackType.PREMIUM:
                return "PremiumPurchased";
            case PackType.INDEPENDENCE:
                return "IndependencePurchased";
            case PackType.CHRISTMAS:
                return "ChristmasPurchased";
            default:
                // Unknown packs, NONE included, log an error and all share one fallback key, and
                // so one purchased flag.
                StudioLog.Error("SeasonalPackManager.GetPPKey : Unknown pack: " + pack);
                return "PackPurchased";
        }
    }


    public enum PackType
    {
        NONE,
        WELCOME,
        PREMIUM,
        INDEPENDENCE,
        CHRISTMAS
    }
    #endregion CommonFunc
}
