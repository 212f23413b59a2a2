// Stand-in for Stan's Assets' Google Analytics (SA.Analytics.Google): the client builds each hit from the
// fields it is given and keeps the hits it is sent, in Hits, instead of posting them.
using System.Collections.Generic;

namespace SA.Analytics.Google
{
    public enum HitType { APPVIEW, EVENT, TRANSACTION, ITEM, EXCEPTION }

    public class GoogleAnalyticsClient
    {
        Dictionary<string, string> hit = new Dictionary<string, string>();

        public readonly List<Dictionary<string, string>> Hits = new List<Dictionary<string, string>>();

        public string LastScreenName { get; private set; }

        public string ClientID { get { return Manager.ClientId; } }

        public string UserId { get; private set; }

        void Put(string key, object value) { hit[key] = value == null ? null : value.ToString(); }

        public void CreateHit(HitType type) { hit = new Dictionary<string, string>(); Put("t", type); }
        public void CreateScreenViewHit(bool send) { CreateHit(HitType.APPVIEW); if (send) Send(); }
        public void Send() { Hits.Add(hit); hit = new Dictionary<string, string>(hit); }

        public void SendEventHit(string category, string action, string label, int value, bool interaction)
        {
            CreateHit(HitType.EVENT);
            Put("ec", category); Put("ea", action); Put("el", label); if (value >= 0) Put("ev", value);
            Send();
        }

        public void SendSocialHit(string action, string network, string target)
        {
            CreateHit(HitType.EVENT);
            Put("sa", action); Put("sn", network); Put("st", target);
            Send();
        }

        public void RestorePurchases() { }

        public void SetUserId(string id) { UserId = id; Put("uid", id); }
        public void SetUserLanguage(string language) { Put("ul", language); }
        public void SetScreenResolution(int width, int height) { Put("sr", width + "x" + height); }
        public void SetViewportSize(int width, int height) { Put("vp", width + "x" + height); }
        public void SetScreenName(string name, bool send) { LastScreenName = name; Put("cd", name); if (send) Send(); }
        public void SetDocumentTitle(string title) { Put("dt", title); }
        public void SetDocumentPath(string path) { Put("dp", path); }
        public void SetCustomDimension(int index, string value) { Put("cd" + index, value); }
        public void SetEventCategory(string category) { Put("ec", category); }
        public void SetEventAction(string action) { Put("ea", action); }
        public void SetEventLabel(string label) { Put("el", label); }
        public void SetEventValue(int value) { Put("ev", value); }
        public void SetExceptionDescription(string description) { Put("exd", description); }
        public void SetIsFatalException(bool fatal) { Put("exf", fatal ? 1 : 0); }
        public void SetCampaignName(string name) { Put("cn", name); }
        public void SetCampaignSource(string source) { Put("cs", source); }
        public void SetCampaignMedium(string medium) { Put("cm", medium); }
        public void SetCurrencyCode(string code) { Put("cu", code); }
        public void SetTransactionID(string id) { Put("ti", id); }
        public void SetTransactionAffiliation(string affiliation) { Put("ta", affiliation); }
        public void SetTransactionRevenue(float revenue) { Put("tr", revenue); }
        public void SetTransactionShipping(float shipping) { Put("ts", shipping); }
        public void SetTransactionTax(float tax) { Put("tt", tax); }
        public void SetItemName(string name) { Put("in", name); }
        public void SetItemCode(string code) { Put("ic", code); }
        public void SetItemPrice(float price) { Put("ip", price); }
        public void SetItemQuantity(int quantity) { Put("iq", quantity); }
        public void SetItemCategory(string category) { Put("iv", category); }
    }

    public class GoogleAnalyticsSettings
    {
        public string CampaignSource, CampaignName, CampaignContent;
    }

    public static class Manager
    {
        static GoogleAnalyticsClient client = new GoogleAnalyticsClient();

        static Manager()
        {
            StandIn.Engine.Resetting += () => client = new GoogleAnalyticsClient();
        }

        public static GoogleAnalyticsClient Client { get { return client; } }

        public static GoogleAnalyticsSettings Instance { get; } = new GoogleAnalyticsSettings();

        public static string ClientId { get; } = System.Guid.NewGuid().ToString();

        public static void Send(string data) { }
    }
}
