/*
 * Keeps named cooldown timers, each a next-hit time and a length in seconds, in a dictionary saved
 * as JSON in ObscuredPrefs. Initialize loads the dictionary, and RegisterEvent adds a name once.
 * IsReady and GetReadyCount compare the next-hit time with UnbiasedTime's clock, and ResetEvent
 * moves it one length ahead. Save writes the dictionary after the base Save.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;
namespace Studio
{
    public class EventInfo
    {
        /// <summary>
        /// An initialTime of 0 makes the event ready at once.
        /// </summary>
        public EventInfo(float initialTime, float lifeTime)
        {
            this.lifeTime = lifeTime;
            // register it as happened and add time to it so that it's ready
            // dont check it for current time, usually it causes delay other-wise if resume && AT = 0
            nextHit = GetNow().AddSeconds(initialTime);
        }
        public float lifeTime { get; set; }
        public DateTime nextHit { get; set; }
        DateTime GetNow()
        {
            return UnbiasedTime.Instance.UtcNow();
        }
    }
    public class StudioEventManager : StudioSingleton<StudioEventManager>
    {
        private const string PP_KEY = "PPKey";
        Dictionary<string, EventInfo> eventDict = new Dictionary<string, EventInfo>();
        public void Initialize()
        {
            ReadLocal();
        }
        #region Public
        /// <summary>
        /// Init and Reset action hours  - Most Common
        /// </summary>
        public void RegisterEventHours(string eventName, float initialTimeInHours, float timeInHours)
        {
            RegisterEvent(eventName, 3600 * initialTimeInHours, 3600 * timeInHours);
        }
        /// <summary>
        /// Only for Initialization
        /// </summary>
        /// Doesn't reset event after registering
        /// <param name="timeInSeconds">in seconds</param>
        public void RegisterEvent(string eventName, float initialTimeInSeconds, float timeInSeconds)
        {
            // A name already present keeps its timer, including one loaded from prefs, so repeated
            // registration at startup does not restart it.
            if (!eventDict.ContainsKey(eventName))
            {
                eventDict.Add(eventName, new EventInfo(initialTimeInSeconds, timeInSeconds));
            }
        }

        /// <param name="eventName">Check if Event is Available or not</param>
        /// <param name="defaultVal">Default value if eventName has not registered</param>
        public bool IsReady(string eventName, bool defaultVal = false)
        {
            // An unknown name returns defaultVal, which is false unless given.
            if (Validate(eventName))
            {

                return eventDict[eventName].nextHit <= GetNow();
            }
            return defaultVal;
        }

        /// <summary>
        /// Example: lifeTime 3600 and a nextHit 2.5 hours ago give 9000 / 3600 = 2.5, so the result
        /// is 1 + 2 = 3. A registered event that is not yet due returns 0, and an unknown one
        /// returns defaultVal.
        /// </summary>
        public int GetReadyCount(string eventName, int defaultVal = 0)
        {
            if (IsReady(eventName))
            {
                var diff = GetNow().Subtract(eventDict[eventName].nextHit);
                double count = (diff.TotalSeconds / eventDict[eventName].lifeTime);
                return 1 + (int)count;
            }
            return Validate(eventName) ? 0 : defaultVal;
        }

        /// <summary>
        ///  Event Complete , So Set Next Hit time
        /// </summary>
        public void ResetEvent(string eventName)
        {
            if (Validate(eventName))
            {
                // Counts from now, not from the old nextHit, so missed periods are dropped.
                eventDict[eventName].nextHit = GetNow().AddSeconds(eventDict[eventName].lifeTime);
            }
            else
            {
                StudioLog.Error("Please register event first: " + eventName);
            }
        }
        public void NowEvent(string eventName)
        {
            if (Validate(eventName))
            {
                eventDict[eventName].nextHit = GetNow();
            }
            else
            {
                StudioLog.Info("Please register event first: " + eventName);
            }
        }

        // Most Common
        public void ResetRegisterEventHours(string eventName, float lifeTimeHours)
        {
            ResetRegisterEvent(eventName, 3600 * lifeTimeHours);
        }
        /// <summary>
        /// A new name is registered and then reset, so either way nextHit ends up one stored length
        /// from now. For an existing name the given length is ignored.
        /// </summary>
        public void ResetRegisterEvent(string eventName, float lifeTimeSeconds)
        {
            if (!Validate(eventName))
            {
                RegisterEvent(eventName, lifeTimeSeconds, lifeTimeSeconds);
            }
            ResetEvent(eventName);
        }
        public TimeSpan GetTimeRemaining(string eventName)
        {
            if (Validate(eventName))
            {
                // we cannot keep any timeout here because manual modification from PP might break
                var remaining = eventDict[eventName].nextHit.Subtract(GetNow());

                // A remaining time longer than one period, e.g. after the stored next hit or the
                // clock was changed, is cut back to one period from now. The recursive call then
                // finds a remaining time no longer than lifeTime.
                if (remaining.TotalSeconds > eventDict[eventName].lifeTime)
                {
                    ResetEvent(eventName);
                    return GetTimeRemaining(eventName);
                }
                return remaining;
            }
            StudioLog.Info("Please register event first: " + eventName);
            return new TimeSpan(0);
        }
        #endregion
        bool Validate(string eventName)
        {
            return eventDict.ContainsKey(eventName);
        }

        #region Private
        DateTime GetNow()
        {
            return UnbiasedTime.Instance.UtcNow();
        }
        void SaveLocal()
        {
            ObscuredPrefs.SetString(PP_KEY, Newtonsoft.Json.JsonConvert.SerializeObject(eventDict));
        }
        void ReadLocal()
        {
            // With no stored key an empty dictionary is saved first, so the deserialize below has
            // a stored value to read.
            if (!ObscuredPrefs.HasKey(PP_KEY))
            {
                eventDict = new Dictionary<string, EventInfo>();
                SaveLocal();
            }
            eventDict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, EventInfo>>(ObscuredPrefs.GetString(PP_KEY));
        }
        protected override void Save()
        {
            base.Save();
            // Persists the whole dictionary, so timers survive restarts.
            SaveLocal();
        }
        #endregion
    }
}
