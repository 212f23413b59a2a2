using System.Collections.Generic;
using UnityEngine;
namespace Studio
{
    using System;
    using System.Collections.Generic;
    using SA.Common.Pattern;
    using UnityEngine;

    /// <summary>
    /// Remote push messages. The game schedules its own local notifications; the push service is
    /// outside the build, so start-up only notes that pushes are not registered.
    /// </summary>
    public class StudioPushManager : StudioSingleton<StudioPushManager>
    {
        public void Initialize()
        {
            StudioLog.Info("Push notifications are not registered on this build");
        }
    }

    /// <summary>
    /// Shares a text through the device's share sheet; the player's choice is not reported back.
    /// </summary>
    public static class StudioSocialShareUtility
    {
        public static readonly List<string> Shared = new List<string>();

        public static void ShareMedia(string title, string text)
        {
            Shared.Add(title + ": " + text);
            StudioLog.Info("Share: " + title + ": " + text);
        }
    }

    public enum HttpMethod
    {
        Get,
        Post
    }

    /// <summary>
    /// The answer of a Facebook graph query.
    /// </summary>
    public class StudioFbResult
    {
        public bool IsSuccess;
        public string Data;
    }

    /// <summary>
    /// Facebook graph queries for the signed-in player.
    /// </summary>
    public static class StudioFbAPI
    {
        public static void API(string query, HttpMethod method, Action<StudioFbResult> callback)
        {
            Singleton<SPFacebook>.Instance.API(query, result => callback(new StudioFbResult { IsSuccess = result.IsSucceeded, Data = result.Data }));
        }
    }

    /// <summary>
    /// The settings of the studio's game server.
    /// </summary>
    public static class StudiosAPISetting
    {
        public static string getGameId()
        {
            return "bubble-shooter";
        }

        public static string getAPIKey()
        {
            return "studio-api-key";
        }

        /// <summary>
        /// Where the online layer's requests go: the path of each request is added to it.
        /// </summary>
        public static string getBaseUrl()
        {
            return "http://api.gameserver.example/v1/";
        }

        public static bool isLogging()
        {
            return false;
        }

        public static bool isTesting()
        {
            return false;
        }
    }

    /// <summary>
    /// Background pictures for the game scenes, kept once loaded.
    /// </summary>
    public class StudioAssetBundleManager : StudioSingleton<StudioAssetBundleManager>
    {
        readonly Dictionary<string, Sprite> backgrounds = new Dictionary<string, Sprite>();

        public Sprite GetGameBg(string name)
        {
            Sprite bg;
            if (!backgrounds.TryGetValue(name, out bg))
            {
                bg = Resources.Load<Sprite>("GameBg/" + name);
                backgrounds[name] = bg;
            }
            return bg;
        }
    }
}

/// <summary>
/// Keeps the web downloads' disk cache within bounds: files older than the cache's lifetime are
/// removed when the game starts.
/// </summary>
public class WebCacher : MonoBehaviour
{
    const double MAX_AGE_DAYS = 15;

    static WebCacher instance;

    public static WebCacher Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("WebCacher").AddComponent<WebCacher>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void Initialize()
    {
        string folder = System.IO.Path.Combine(Application.persistentDataPath, Studio.DownloadImage.FOLDER_NAME);
        if (!System.IO.Directory.Exists(folder))
        {
            return;
        }
        foreach (string file in System.IO.Directory.GetFiles(folder))
        {
            if ((System.DateTime.UtcNow - System.IO.File.GetLastWriteTimeUtc(file)).TotalDays > MAX_AGE_DAYS)
            {
                System.IO.File.Delete(file);
            }
        }
    }
}

/// <summary>
/// Fits the main camera's view to the screen's shape, so the board is never cut off.
/// </summary>
public class ViewPortRectManager : MonoBehaviour
{
    const float DESIGN_ASPECT = 9f / 16f;

    static ViewPortRectManager instance;

    public static ViewPortRectManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("ViewPortRectManager").AddComponent<ViewPortRectManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public float Aspect { get; private set; }

    public void Initialize()
    {
        Aspect = (float)Screen.width / Screen.height;
        Camera cam = Camera.main;
        if (cam != null && Aspect < DESIGN_ASPECT)
        {
            cam.orthographicSize *= DESIGN_ASPECT / Aspect;
        }
    }
}

/// <summary>
/// The game's events for Firebase Analytics. The Firebase SDK is not part of the game's build,
/// so each event is logged and kept in Events (name and parameters), newest last.
/// </summary>
public static class StudioFirebaseAnalytics
{
    public static readonly List<KeyValuePair<string, object[]>> Events = new List<KeyValuePair<string, object[]>>();

    static void Log(string name, params object[] parameters)
    {
        Events.Add(new KeyValuePair<string, object[]>(name, parameters));
        Studio.StudioLog.Dbg("Firebase " + name + " " + string.Join(", ", parameters));
    }

    public static void SendSystemInfo() { Log("system_info", SystemInfo.deviceModel, SystemInfo.operatingSystem); }
    public static void SendLoginHit(string network) { Log("login", network); }
    public static void SendLevelStartHit(int level) { Log("level_start", level); }
    public static void SendLevelMonitorHit(int level, int balls, int score, string result, int stars) { Log("level_end", level, balls, score, result, stars); }
    public static void SendGoalHit(string goal) { Log("goal", goal); }
    public static void SendButtonHit(string screen, string button) { Log("button", screen, button); }
    public static void SendCurrencyAddedHit(int amount, string reason) { Log("earn_virtual_currency", amount, reason); }
    public static void SendCurrencySpendHit(int amount, string reason) { Log("spend_virtual_currency", amount, reason); }
    public static void SendBoostAddedHit(BoostType boost, string reason, int quantity) { Log("boost_added", boost, reason, quantity); }
    public static void SendBoostSpendHit(BoostType boost, int level) { Log("boost_spent", boost, level); }
    public static void SendBoostPackPurchased(int quantity) { Log("boost_pack", quantity); }
    public static void SendAdminGiftHit(AdminGift gift) { Log("admin_gift", gift.Id, gift.AwardCoins); }
    public static void SendNotificationHit(string title, string message) { Log("notification_open", title, message); }
    public static void SendErrorHit(string message, string stackTrace, LogType type) { Log("error", type, message); }
    public static void ThemeCharacterSelected(CharacterTheme theme) { Log("theme_selected", theme); }
}
