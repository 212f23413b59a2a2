/*
 * Sends Google Analytics hits for the game and forwards Unity errors and exceptions as exception
 * hits. Initialize works out a user id, either from PlayerPrefs or from the advertiser identifier
 * after waiting up to 7 seconds, and submits device info once per client ID. It then sends
 * campaign data, which clears BlockAll. While BlockAll is set, Send queues raw strings, and a
 * later unblocked Send flushes them. The event, transaction and item helpers each build one hit,
 * stamp the shared custom dimensions through SetCustomHitDimensions, and send it.
 */
using Studio.Studios.API;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Analytics.Google;

namespace Studio
{
    public class StudioGoogleAnalytics : StudioSingleton<StudioGoogleAnalytics>
    {
        /// <summary>
        /// PlayerPrefs key that persists the resolved user id, so later sessions skip the
        /// advertiser id wait.
        /// </summary>
        const string PP_KEY_USER_ID = "AnalyticsUserId";

        /// <summary>
        /// Set in Initialize from LocalAnalytics.IsNewFreshUser and cleared only by
        /// SendCampaignData; while true, Send queues data instead of sending it.
        /// </summary>
        public bool BlockAll;

        /// <summary>
        /// PlayerPrefs key holding the last seen application version; UpdateGAVersionAndName
        /// compares against it to detect an update.
        /// </summary>
        const string AppVersionKey = "Version";
        /// <summary>
        /// PlayerPrefs key storing the client ID for which system info was last submitted, which
        /// makes SubmitOneTimeSystemInfo run once per client ID.
        /// </summary>
        const string PP_KEY_CLIENT_ID = "StudioGoogleAnalytics.PP_KEY_LAST_SAVED_CLIENT_ID";

        public static StudioGoogleAnalytics Client
        {
            get
            {
                return StudioSingleton<StudioGoogleAnalytics>.Instance;
            }
        }

        public string UserId { get; private set; }

        /// <summary>
        /// Holds strings passed to Send while BlockAll is true, in arrival order, until the next
        /// unblocked Send drains them.
        /// </summary>
        Queue<string> blockedQueue = new Queue<string>();

        void Start()
        {
            // Unsubscribing first keeps HandleLog from being registered twice on the log event.
            Application.logMessageReceived -= HandleLog;
            Application.logMessageReceived += HandleLog;
        }

        void OnDestroy()
        {
            // Detaches the handler so a destroyed instance no longer receives log callbacks.
            Application.logMessageReceived -= HandleLog;
        }

        /// <summary>
        /// Handle to the running WaitForAdvId coroutine, kept so that a repeated Initialize can
        /// stop it before starting another.
        /// </summary>
        Coroutine waitForAdvId;

        public void Initialize()
        {
            // Must be set before WaitForAdvId starts, because that coroutine reads BlockAll to
            // decide whether to delay the campaign hit.
            BlockAll = StudioSingleton<LocalAnalytics>.Instance.IsNewFreshUser(100);

            UserId = string.Empty;

            UpdateGAVersionAndName();

            // Stopping the earlier coroutine ensures only one WaitForAdvId can reach
            // SendCampaignData per initialization.
            if (waitForAdvId != null)
            {
                StopCoroutine(waitForAdvId);
            }
            waitForAdvId = StartCoroutine(WaitForAdvId());
        }

        protected override void RefreshPause()
        {
            base.RefreshPause();

            // A session that is not continued is treated as a new start, so the user id, version
            // check and campaign hit run again.
            if(!StudioSingleton<LocalAnalytics>.Instance.IsContinuedSession)
            {
                Initialize();
            }
        }

        IEnumerator WaitForAdvId()
        {
            // A stored id is reused immediately; only the first run without one waits for the
            // advertiser id.
            if (PlayerPrefs.HasKey(PP_KEY_USER_ID))
            {
                SaveUserId(PlayerPrefs.GetString(PP_KEY_USER_ID));
            }
            else
            {
                var start = Time.realtimeSinceStartup;
                // Uses realtimeSinceStartup, so the 7-second cap holds even when Time.timeScale is
                // 0; after the cap, GetIdentifier is used whether or not HasAdvId became true.
                while (!StudioIdentifiers.Instance.HasAdvId && Time.realtimeSinceStartup - start < 7)
                {
                    yield return null;
                }

                SaveUserId(StudioIdentifiers.Instance.GetIdentifier());
            }

            if (BlockAll)
            {
                // WaitForSeconds runs on scaled time, so this 10-second delay does not advance
                // while Time.timeScale is 0.
                yield return new WaitForSeconds(10);
            }

            SendCampaignData();
        }

        void SaveUserId(string id)
        {
            // An empty id is logged as an error and leaves UserId empty, and the one-time system
            // info is not attempted.
            if(!string.IsNullOrEmpty(id))
            {
                UserId = id;
                // The id goes to the analytics client before SubmitOneTimeSystemInfo builds its
                // hit.
                Manager.Client.SetUserId(id);
                PlayerPrefs.SetString(PP_KEY_USER_ID, id);
                SubmitOneTimeSystemInfo();
            }
            else
            {
                StudioLog.Error("User id is null");
            }
        }

        public void Send(string stringData)
        {
            // Queued strings are sent only by a later Send call made after BlockAll is false;
            // SendCampaignData clears the flag but does not drain the queue.
            if (BlockAll)
            {
                blockedQueue.Enqueue(stringData);
            }
            else
            {
                // The new data goes out before any queued data, so the order across the block is
                // not preserved.
                Manager.Send(stringData);

                while (blockedQueue.Count > 0)
                {
                    Manager.Send(blockedQueue.Dequeue());
                }
            }
        }

        public void SendCampaignData()
        {
            // Builds the screen view hit that the campaign fields below are attached to.
            Manager.Client.CreateScreenViewHit(true);

            // Studio campaign default tracker.
            if (StudioSingleton<StudioAPIUserDeviceManager>.HasInstance && StudioSingleton<StudioAPIUserDeviceManager>.Instance.lastFetchDevice != null && 
                SetCampaignSource(StudioSingleton<StudioAPIUserDeviceManager>.Instance.lastFetchDevice.CBCampSource))
            {
                // Name and medium are applied only when a non-empty source was set from the same
                // origin, so values from the two origins are never mixed.
                SetCampaignName(StudioSingleton<StudioAPIUserDeviceManager>.Instance.lastFetchDevice.CBCampName);
                SetCampaignMedium(StudioSingleton<StudioAPIUserDeviceManager>.Instance.lastFetchDevice.CBFromAppName);
            }
            else if (SetCampaignSource(SA.Analytics.Google.Manager.Instance.CampaignSource))
            {
                SetCampaignName(SA.Analytics.Google.Manager.Instance.CampaignName);
                SetCampaignMedium(SA.Analytics.Google.Manager.Instance.CampaignContent);
            }

            // Cleared before sending so that events sent from here on bypass the queue.
            BlockAll = false;
            Manager.Client.Send();
        }

        /// <summary>
        /// Returns whether a source was applied; callers use this to decide whether to set name and
        /// medium.
        /// </summary>
        bool SetCampaignSource(string source)
        {
            if(!string.IsNullOrEmpty(source))
            {
                Manager.Client.SetCampaignSource(source);
                return true;
            }

            return false;
        }

        void SetCampaignName(string name)
        {
            if(!string.IsNullOrEmpty(name))
            {
                Manager.Client.SetCampaignName(name);
            }
        }

        void SetCampaignMedium(string medium)
        {
            if (!string.IsNullOrEmpty(medium))
            {
                Manager.Client.SetCampaignMedium(medium);
            }
        }

        public void SetGAVersionEditor()
        {
        }

        void UpdateGAVersionAndName()
        {
            SetGAVersionEditor();

            // Defaults to "0" when nothing is stored, so a first launch counts as an update unless
            // the current version is also "0".
            string prevVersion = PlayerPrefs.GetString(AppVersionKey, "0");
            string currVersion = UniRate.Instance.applicationVersion;
            if (currVersion != prevVersion)
            {
                // The new version is stored before AppUpdated runs, so the cache is cleared once
                // per version change.
                PlayerPrefs.SetString(AppVersionKey, currVersion);
                AppUpdated(prevVersion, currVersion);
            }
        }

        void AppUpdated(string prevVersion, string currentVersion)
        {
            StudioLog.Warn("App Updated from : " + prevVersion + " to " + currentVersion);

            DeleteCache();
        }

        /// <summary>
        /// Clears the level config cache, signals the last-fetch event, and removes the stored last
        /// game; with reDownloadNow true, it also starts a fresh config download and user fetch.
        /// </summary>
        public void DeleteCache(bool reDownloadNow = false)
        {
            StudioLog.Warn("--- Delete Cache configs. ReDownloadNow: " + reDownloadNow);

            StudioSingleton<LevelsConfigDownloader>.Instance.DeleteCache();
            StudioSingleton<StudioEventManager>.Instance.NowEvent(StudioAPIUserDeviceManager.EVENT_LAST_FETCH_GAME);
            ObscuredPrefs.DeleteKey(StudioAPIUserDeviceManager.PP_KEY_LAST_GAME);

            if (reDownloadNow)
            {
                StudioSingleton<LevelsConfigDownloader>.Instance.DownloadNow();
                StudioSingleton<StudioAPIUserDeviceManager>.Instance.GetUserNow();
            }
        }

        public void SubmitOneTimeSystemInfo()
        {
            // Example: on the first run there is no key, so the hit is sent; on later runs with
            // the same ClientID it is skipped, and a changed ClientID sends it again.
            if (!PlayerPrefs.HasKey(PP_KEY_CLIENT_ID) || Manager.Client.ClientID != PlayerPrefs.GetString(PP_KEY_CLIENT_ID))
            {
                Manager.Client.CreateHit(HitType.EVENT);
                Manager.Client.SetScreenResolution(Screen.currentResolution.width, Screen.currentResolution.height);
                Manager.Client.SetViewportSize(Screen.width, Screen.height);
                Manager.Client.SetUserLanguage(Application.systemLanguage.ToString());
                var sysInfo = string.Format("Model={0}, Name={1},Type={2}, OS={3}, Processor={4}, Graphics={5}, Screen={6}, Language={7}",
                    SystemInfo.deviceModel, SystemInfo.deviceName, SystemInfo.deviceType.ToString(), SystemInfo.operatingSystem, SystemInfo.processorCount, SystemInfo.graphicsDeviceVersion,
                    Screen.currentResolution.ToString(), Application.systemLanguage.ToString());
                // useExistingHit keeps the resolution, viewport and language set above on the same
                // event hit instead of creating a new one.
                SendEventHit("SystemInfo", "Device", sysInfo, -1, useExistingHit: true);
                StudioFirebaseAnalytics.SendSystemInfo();
                StudioSingleton<GoalManager>.Instance.GameOpened();
                // The client ID is saved only after everything above has run, marking this client
                // ID as reported.
                PlayerPrefs.SetString(PP_KEY_CLIENT_ID, Manager.Client.ClientID);
            }
        }

        #region Google Analytics

        public void SendEventHit(string category, string action, string label = "", int val = -1,
                                 string docTitle = null, string docPath = null, string screenName = null,
                                 bool useExistingHit = false)
        {
            // Callers that pre-populated a hit pass true so their fields are not discarded by a
            // new hit.
            if (!useExistingHit)
            {
                Manager.Client.CreateHit(HitType.EVENT);
            }
            SetCustomHitDimensions();

            if (!string.IsNullOrEmpty(screenName)) Manager.Client.SetScreenName(screenName, false);
            Manager.Client.SetEventCategory(category);
            Manager.Client.SetEventAction(action);
            // Optional fields are set only when supplied; the label, title and path are passed
            // through TruncateMaxLength with 300, 1000 and 1500.
            if (!string.IsNullOrEmpty(label)) Manager.Client.SetEventLabel(label.TruncateMaxLength(300));
            if (val != -1) Manager.Client.SetEventValue(val);
            if (!string.IsNullOrEmpty(docTitle)) Manager.Client.SetDocumentTitle(docTitle.TruncateMaxLength(1000));
            if (!string.IsNullOrEmpty(docPath))
            {
                // Example: "levels/3" becomes "/levels/3"; a path already starting with "/" is
                // unchanged.
                if (!docPath.StartsWith("/")) docPath = "/" + docPath;
                Manager.Client.SetDocumentPath(docPath.TruncateMaxLength(1500));
            }

            Manager.Client.Send();
        }

        public void SendTransactionHit(string id,
                                       string affiliation = "",
                                       string currencyCode = "",
                                       float revenue = 0,
                                       float shipping = 0,
                                       float tax = 0)
        {
            // On a beta build, revenue becomes 0, and the check below then omits the revenue field
            // entirely.
            if (StudioSingleton<AppInfoReader>.Instance.IsBetaVersion())
                revenue = 0;
            Manager.Client.CreateHit(HitType.TRANSACTION);
            SetCustomHitDimensions();
            Manager.Client.SetTransactionID(id);
            if (!string.IsNullOrEmpty(affiliation)) Manager.Client.SetTransactionAffiliation(affiliation);
            if (!string.IsNullOrEmpty(currencyCode)) Manager.Client.SetCurrencyCode(currencyCode);

            // Zero amounts are left off the hit rather than sent as 0.
            if (revenue != 0) Manager.Client.SetTransactionRevenue(revenue);
            if (shipping != 0) Manager.Client.SetTransactionShipping(shipping);
            if (tax != 0) Manager.Client.SetTransactionTax(tax);

            Manager.Client.Send();
        }

        public void SendItemHit(string transactionId,
                                string name,
                                string SKU,
                                float price,
                                int quantity = 1,
                                string category = "",
                                string currencyCode = "")
        {
            // Unlike the transaction hit, the price and quantity are always set, so a beta build
            // sends them as 0.
            if (StudioSingleton<AppInfoReader>.Instance.IsBetaVersion())
            {
                price = 0;
                quantity = 0;
            }
            Manager.Client.CreateHit(HitType.ITEM);
            SetCustomHitDimensions();
            Manager.Client.SetTransactionID(transactionId);
            Manager.Client.SetItemName(name);
            Manager.Client.SetItemCode(SKU);
            Manager.Client.SetItemPrice(price);
            Manager.Client.SetItemQuantity(quantity);
            if (!string.IsNullOrEmpty(category)) Manager.Client.SetItemCategory(category);
            if (!string.IsNullOrEmpty(currencyCode)) Manager.Client.SetCurrencyCode(currencyCode);

            Manager.Client.Send();
        }

        public void SendCustomDimensions()
        {
            Manager.Client.CreateScreenViewHit(true);
            SetCustomHitDimensions();
            Manager.Client.Send();
        }

        public void SetCustomHitDimensions()
        {
            // Reapplies the last screen name so this hit is attributed to the current screen.
            if (!string.IsNullOrEmpty(Manager.Client.LastScreenName))
                Manager.Client.SetScreenName(Manager.Client.LastScreenName, false);

            // Zero-padded values, e.g. session count 42 gives "00042" and config version 7 gives
            // "007".
            Manager.Client.SetCustomDimension(7, StudioSingleton<LocalAnalytics>.Instance.GetAppSessionCount().ToString("D5"));
            Manager.Client.SetCustomDimension(8, GetCurrentOrMaxLevel().ToLevelString());
            Manager.Client.SetCustomDimension(10, StudioSingleton<LevelsConfigDownloader>.Instance.levelConfigVersion.ToString("D3"));

            if (!string.IsNullOrEmpty(StudioSingleton<TextStrings>.Instance.LanguageValue))
                Manager.Client.SetCustomDimension(6, StudioSingleton<TextStrings>.Instance.LanguageValue);
            if (!string.IsNullOrEmpty(StudioSingleton<StudioIdentifiers>.Instance.StudioAdvertiserId))
                Manager.Client.SetCustomDimension(1, StudioSingleton<StudioIdentifiers>.Instance.StudioAdvertiserId);
            if (!string.IsNullOrEmpty(StudioSingleton<StudioIdentifiers>.Instance.DeviceId))
                Manager.Client.SetCustomDimension(2, StudioSingleton<StudioIdentifiers>.Instance.DeviceId);
            if (!string.IsNullOrEmpty(Studio.Studios.SELDAVEX.Instance.UserId))
                Manager.Client.SetCustomDimension(3, Studio.Studios.SELDAVEX.Instance.UserId);
            if (UM_GameServiceManager.HasInstance && UM_GameServiceManager.Instance.Player != null && !string.IsNullOrEmpty(UM_GameServiceManager.Instance.Player.PlayerId))
                Manager.Client.SetCustomDimension(4, UM_GameServiceManager.Instance.Player.PlayerId);       //try getting android play games id
            // If both lines set dimension 3, this later assignment is the value sent.
            if(Studio.Studios.SELDAVEX.HasInstance && !string.IsNullOrEmpty(Studio.Studios.SELDAVEX.Instance.UserId))
                Manager.Client.SetCustomDimension(3, Studio.Studios.SELDAVEX.Instance.UserId);                   //Can override GPGS ID if available
        }

        public int GetMaxLevel()
        {
            return StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
        }

        public int GetCurrentOrMaxLevel()
        {
            // Example: current level 0 with 12 unlocked reports 12; current level 5 reports 5.
            return (GlobalData.GetCurrentLevel() > 0) ? GlobalData.GetCurrentLevel() : StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
        }

        #endregion

        void HandleLog(string logString, string stackTrace, LogType type)
        {
            if (type == LogType.Exception || type == LogType.Error)
            {
                // Only errors and exceptions are reported, and only when the network is reachable,
                // a client exists and the message is non-empty.
                if (!StudioSingleton<StudioReachability>.Instance.IsReachable || Manager.Client == null || string.IsNullOrEmpty(logString))
                {
                    return;
                }

                if (logString.StartsWith("Coroutine couldn't be started because the the game object") ||
                    logString.StartsWith("[EGL]") || logString.StartsWith("EGL"))
                {
                    return;
                }

                // Falls back in turn to Unity's extracted trace, a .NET StackTrace, and the
                // environment trace when each previous one is empty.
                stackTrace = stackTrace.Trim();
                if (string.IsNullOrEmpty(stackTrace))
                {
                    stackTrace = StackTraceUtility.ExtractStackTrace();
                }

                if (string.IsNullOrEmpty(stackTrace))
                {
                    stackTrace = new System.Diagnostics.StackTrace().ToString();
                }

                if (string.IsNullOrEmpty(stackTrace))
                {
                    stackTrace = System.Environment.StackTrace;
                }

                // The trace is capped at 1000 characters before it is sent to Firebase and used as
                // the document title.
                if (stackTrace.Length > 1000)
                {
                    stackTrace = stackTrace.Substring(0, 1000);
                }

                StudioFirebaseAnalytics.SendErrorHit(logString, stackTrace, type);

                Manager.Client.CreateHit(SA.Analytics.Google.HitType.EXCEPTION);
                Manager.Client.SetExceptionDescription(logString);
                // The active scene name marks where the error occurred.
                Manager.Client.SetScreenName(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, true);
                Manager.Client.SetDocumentTitle(stackTrace);

                // https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters?hl=ru#exf
                Manager.Client.SetIsFatalException(type == LogType.Exception);

                Manager.Client.Send();
            }
        }
    }
}
