/*
 * Tracks per-install play statistics in one Data object stored as JSON in ObscuredPrefs: session
 * count, unique play days, total minutes, highest level and install date. LocalData creates the
 * object on first use through Initialize, which also marks the session start and counts a new day.
 * Save adds the elapsed time and, unless the session is a continuation, one session.
 * OnApplicationPause measures background time and decides whether a resume continues the last
 * session, and RetrievedFromCloud folds in older cloud data.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using Studio;

namespace Studio
{
    public class LocalAnalytics : StudioSingleton<LocalAnalytics>
    {
        /// <summary>
        /// In case of cloud savings we need to save as json
        /// </summary>
        public class Data
        {
            /// <summary>
            /// Defaults for a new install. The install date comes from UnbiasedTime, and the config
            /// version is 0 when no LevelsConfigDownloader exists.
            /// </summary>
            public Data()
            {
                NumUniqueDays = 0;
                SessionCount = 0;
                TotalPlayTimeMin = 0;
                TierValue = 0;
                NumTimesLevelPlayed = 0;
                LevelsConfigVersion = LevelsConfigDownloader.HasInstance ? LevelsConfigDownloader.Instance.levelConfigVersion : 0;
                NumCustomEvents = 0;
                InstallationDate = UnbiasedTime.Instance.UtcNow();
            }
            public long NumUniqueDays { get; set; }
            public long SessionCount { get; set; }
            public double TotalPlayTimeMin { get; set; }
            public long TierValue { get; set; }
            public DateTime InstallationDate { get; set; }
            public long MaxLevelPlayed { get; set; }
            public long NumTimesLevelPlayed { get; set; }
            public int LevelsConfigVersion { get; set; }
            public long NumCustomEvents { get; set; }

            public string ToJson(Formatting format = Formatting.None)
            {
                return StudioJsonConvert.SerializeObjectIgnoreNull(this, format);
            }

        }
        #region Public
        public static bool HasData { get { return HasInstance && Instance.data != null; } }
        /// <summary>
        /// False after Initialize; set on each resume and read by Save and by AppInfoReader.
        /// </summary>
        public bool IsContinuedSession = false;

        /// <summary>
        /// Calls Initialize lazily, so reading LocalData before any explicit Initialize also loads
        /// the stored data and starts the timers.
        /// </summary>
        public Data LocalData {
            get{ 
                if (data == null)
                {
                    Initialize();
                }
                return data;
            }
        }
        #endregion

        #region Private
        private Data data;
        private const float CONTINUED_SESSION_SEC = 200; // time in seconds

        private const string PP_KEY_DATA = "LocalAnalytics.Data";
        private const string kLastSessionStart = "LocalAnalytics.LastSessionStart";
        private const string kLastSessionEnd = "LocalAnalytics.LastSessionEnd";
        private const string kFirstSessionTime = "LocalAnalytics.FirstSession";
        private float startTime = 0f; // used also for ContinueSessions
        private float origStartTime = 0f;
        /// <summary>
        /// Shifted forward by each background stretch, so the real-time session length leaves out
        /// time spent paused.
        /// </summary>
        private float origStartTimeExcludingBgTime = 0f; // for MixPanel session
        private DateTime lastSessionTimeStart; // Last Session Time Start
        private DateTime lastSessionTimeClose; // Last Session Time Close
        private float exitTime;
        #endregion
        private DateTime GetNowTime()
        {
            return DateTime.UtcNow;
        }
        #region Public
        public void ReportLevelPlay(int level)
        {
            // A level is stored only when it is above the current maximum, and it first passes
            // through ValidateLevel, so an out-of-range level stores 0.
            LocalData.NumTimesLevelPlayed++;
            if (level > LocalData.MaxLevelPlayed)
                LocalData.MaxLevelPlayed = ValidateLevel(level);
        }

        public void RetrievedFromCloud(Data cloud)
        {
            // Merges only when the cloud install date is earlier than the local one. Counters are
            // summed, the earlier date is kept and the validated maximum level is taken. After a
            // merge the two dates match, so the same cloud data applied again is ignored.
            if (cloud != null && cloud.InstallationDate != DateTime.MinValue)
            {
                // If already played then ignore
                if (cloud.InstallationDate != DateTime.MinValue && cloud.InstallationDate < LocalData.InstallationDate)
                {
                    StudioLog.Warn("Merging local analytics data : " + cloud.InstallationDate);

                    LocalData.NumUniqueDays += cloud.NumUniqueDays;
                    LocalData.SessionCount += cloud.SessionCount;
                    LocalData.TotalPlayTimeMin += cloud.TotalPlayTimeMin;
                    LocalData.TierValue += cloud.TierValue;
                    LocalData.InstallationDate = cloud.InstallationDate;
                    LocalData.MaxLevelPlayed = Math.Max(ValidateLevel(LocalData.MaxLevelPlayed), ValidateLevel(cloud.MaxLevelPlayed));
                    LocalData.NumTimesLevelPlayed += cloud.NumTimesLevelPlayed;
                    LocalData.NumCustomEvents += cloud.NumCustomEvents;
                }

            }
        }
        #endregion

        #region Actions

        public void Initialize()
        {
            startTime = Time.time;
            origStartTime = Time.time;
            origStartTimeExcludingBgTime = Time.realtimeSinceStartup;

            if (ObscuredPrefs.HasKey(PP_KEY_DATA))
            {
                data = StudioJsonConvert.DeserializeObject<Data>(ObscuredPrefs.GetString(PP_KEY_DATA));
                data.MaxLevelPlayed = ValidateLevel(data.MaxLevelPlayed);

            }
            else
            {
                data = new Data();
                StudioPlayerPrefs.SetDate(kFirstSessionTime, GetNowTime());
            }
            StudioLog.Info("LocalAnalytics.Data InstallationDate = " + LocalData.InstallationDate.ToString());

            lastSessionTimeStart = StudioPlayerPrefs.GetDate(kLastSessionStart, DateTime.MinValue);
            // Defaults to the last start time when no end time was stored.
            lastSessionTimeClose = StudioPlayerPrefs.GetDate(kLastSessionEnd, lastSessionTimeStart);

            // Comparing the year as well as the day of year counts a new day when the same date
            // comes round a year later. On the first run the MinValue start (year 1) differs from
            // now, so the count becomes 1.
            if (lastSessionTimeStart.DayOfYear != GetNowTime().DayOfYear || lastSessionTimeStart.Year != GetNowTime().Year)
            {
                LocalData.NumUniqueDays++;
            }
            // Written only after the day check, so that check sees the previous launch's start.
            StudioPlayerPrefs.SetDate(kLastSessionStart, GetNowTime()); // overwrite 
            IsContinuedSession = false;
        }

        void OnApplicationPause(bool pauseStatus)
        {
            base.OnApplicationPause(pauseStatus);

            if (pauseStatus)
            {
                exitTime = Time.realtimeSinceStartup;
            }
            else
            {
                startTime = Time.time;
                // Example: paused at real time 70 s and resumed at 130 s moves the origin forward
                // by 60 s, so GetSessionPlayTimeInRealtimeSeconds leaves out those 60 s.
                if (exitTime > 0)
                    origStartTimeExcludingBgTime += Time.realtimeSinceStartup - exitTime;

                // A resume within 200 seconds of the last saved session end continues that
                // session, so Save will not count it again.
                IsContinuedSession = GetNowTime().Subtract(StudioPlayerPrefs.GetDate(kLastSessionEnd, DateTime.MinValue)).TotalSeconds < CONTINUED_SESSION_SEC;

            }
        }
        protected override void Save()
        {
            if (LocalData == null)
                return;
            // Time since the last Initialize or resume, in minutes; e.g. 90 seconds adds 1.5.
            double sessionDurationMinutes = (Time.time - startTime) / 60.0f;

            if (IsContinuedSession == false)
                LocalData.SessionCount++;

            LocalData.TotalPlayTimeMin += sessionDurationMinutes;
            StudioPlayerPrefs.SetDate(kLastSessionEnd, GetNowTime());

            ObscuredPrefs.SetString(PP_KEY_DATA, LocalData.ToJson());
            StudioLog.Dbg(" Local Analytics successfully save prefabs");

        }
        #endregion
        /// <summary>
        /// Levels outside 1 to MAXLEVEL become 0, e.g. -3 or MAXLEVEL + 1.
        /// </summary>
        private long ValidateLevel(long level)
        {
            if (level <= 0 || level > LevelSelectController.MAXLEVEL)
            {
                return 0;
            }
            return level;
        }
        #region Public - getters
        public bool IsFirstSession()
        {
            return LocalData.SessionCount == 0;
        }
        /// <summary>
        /// Measured in seconds since the stored first-session time. With none stored, the MinValue
        /// default makes this false.
        /// </summary>
        public bool IsNewFreshUser(float maxTime = 100)
        {
            // <100 seconds old
            return GetNowTime().Subtract(StudioPlayerPrefs.GetDate(kFirstSessionTime, DateTime.MinValue)).TotalSeconds < maxTime;
        }
        public TimeSpan GetTimeSinceLastSession()
        {
            return GetNowTime().Subtract(lastSessionTimeStart);
        }
        public DateTime GetLastSessionCloseTime()
        {
            return lastSessionTimeClose;
        }

        public DateTime GetFirstSessionTime()
        {
            return StudioPlayerPrefs.GetDate(kFirstSessionTime, DateTime.MinValue);
        }

        public long GetNumTimesLevelPlayed()
        {
            return LocalData.NumTimesLevelPlayed;
        }
        public long GetNumCustomEvents()
        {
            return LocalData.NumCustomEvents;
        }

        //////////////////////// MIX PANEL c++tolua metods /////////////////////////////////
        public long GetAppSessionCount() { return LocalData.SessionCount; }
        public double GetTotalTimePlayed() { return LocalData.TotalPlayTimeMin; }
        public double GetTotalDaysPlayed() { return LocalData.NumUniqueDays; }
        /// <summary>
        /// Minutes per session. Returns 0 before any session is counted, so there is no division by
        /// zero.
        /// </summary>
        public float GetAverageSessionTime() { return GetAppSessionCount() == 0 ? 0f : (float)(GetTotalTimePlayed() / GetAppSessionCount()); }
        public long GetDollarsInAppPurchase() { return LocalData.TierValue; }
        /// <summary>
        /// The three session timers differ: time since the last resume, time since Initialize on
        /// the game clock, and time since Initialize in real time less background time.
        /// </summary>
        public float GetSessionPlayTimeFromLastResumeInSeconds() { return Time.time - startTime; }
        public float GetSessionPlayTimeInSeconds() { return Time.time - origStartTime; }
        public float GetSessionPlayTimeInRealtimeSeconds() { return Time.realtimeSinceStartup - origStartTimeExcludingBgTime; }
        #endregion
    }
}
