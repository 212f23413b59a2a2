/*
 * Tracks when timed bonus events may be shown again, keeping each event's next allowed time in
 * ObscuredPrefs. BonusEventInfo builds a static table on first read, with one BonusEventState per
 * BonusEvents value, looked up by the enum's integer value. CheckVisibility compares an entry's
 * next time with UnbiasedTime's clock, and ResetTime pushes it forward by the entry's delay and
 * saves it.
 */
using System;
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TimelyEventsManager
{
    public class PlayerPrefsKeys
    {
        public const string LIFE_KEY = "LIFE_KEY";
    }

    public class RefreshTime
    {
        public const float LIFE_TIME = 1000.0f;
    }
    
    public enum BonusEvents
    {
        None,
        Life
    }

    public class BonusEventState
    {
        public BonusEvents eventName;
        public ObscuredInt numCoins;
        public DateTime nextTime;
        public string key;
        public float refreshDelayInSeconds;
        /// <summary>
        /// With nothing saved under key, the next time defaults to now, so a new event is visible
        /// at once.
        /// </summary>
        public BonusEventState(BonusEvents eventName, ObscuredInt numCoins, string key, float refreshDelayInSeconds)
        {
            this.eventName = eventName;
            this.numCoins = numCoins;
            this.key = key;
            // Stored with DateTime.ToString and read back with DateTime.Parse, both using the
            // invariant culture, so a change of device culture reads the same time.
            nextTime = DateTime.Parse(ObscuredPrefs.GetString(key, UnbiasedTime.Instance.Now().ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            this.refreshDelayInSeconds = refreshDelayInSeconds;
        }
    }

    private static BonusEventState[] bonusEventInfo = null;

    public static void Initialize()
    {
        // Entries must stay in BonusEvents order because callers index this array by enum value:
        // None at 0, Life at 1.
        bonusEventInfo = new BonusEventState[]
        {
            new BonusEventState(BonusEvents.None, 0, null, 0f),
             new BonusEventState(BonusEvents.Life, 1, PlayerPrefsKeys.LIFE_KEY, RefreshTime.LIFE_TIME),
        };
    }

    public static BonusEventState[] BonusEventInfo
    {
        get
        {
            if (bonusEventInfo == null)
            {
                Initialize();
            }
            return bonusEventInfo;
        }
    }

    public static DateTime GetNextFireTime(BonusEvents bonusEventValue)
    {
        BonusEventState eventInfo = BonusEventInfo[(int)bonusEventValue];
        return eventInfo.nextTime;
    }

    public static bool CheckVisibility(BonusEvents bonusEventValue)
    {
        BonusEventState eventInfo = BonusEventInfo[(int)bonusEventValue];

        // None is always visible; any other event is hidden while its next time is later than now,
        // so after a Life reset at time t it stays hidden until t + 1000 s (16 min 40 s).
        if (bonusEventValue != BonusEvents.None && eventInfo.nextTime > UnbiasedTime.Instance.Now())
        {
            return false;
        }
        return true;
    }

    public static void ResetTime(BonusEvents eventName)
    {
        ResetTime((int)eventName);
    }

    public static void ResetTime(int index)
    {
        // Uses the backing field directly, so Initialize or BonusEventInfo must have run first;
        // only entries with a key are persisted.
        bonusEventInfo[index].nextTime = UnbiasedTime.Instance.Now().AddSeconds(bonusEventInfo[index].refreshDelayInSeconds);
        if (bonusEventInfo[index].key != null)
        {
            ObscuredPrefs.SetString(bonusEventInfo[index].key, bonusEventInfo[index].nextTime.ToString(CultureInfo.InvariantCulture));
        }
    }

}
