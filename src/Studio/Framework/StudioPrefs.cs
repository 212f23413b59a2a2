namespace Studio
{
    using System;
    using System.Globalization;
    using CodeStage.AntiCheat.ObscuredTypes;
    using UnityEngine;

    /// <summary>
    /// Booleans and dates kept in PlayerPrefs; a date is stored as its UTC ticks.
    /// </summary>
    public static class StudioPlayerPrefs
    {
        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static DateTime GetDate(string key)
        {
            return GetDate(key, DateTime.MinValue);
        }

        public static DateTime GetDate(string key, DateTime defaultValue)
        {
            return StudioPrefsDate.Parse(PlayerPrefs.GetString(key, string.Empty), defaultValue);
        }

        public static void SetDate(string key, DateTime value)
        {
            PlayerPrefs.SetString(key, StudioPrefsDate.Format(value));
        }
    }

    /// <summary>
    /// Dates kept in ObscuredPrefs, stored as their UTC ticks.
    /// </summary>
    public static class StudioObscuredPrefs
    {
        public static bool HasKey(string key)
        {
            return ObscuredPrefs.HasKey(key);
        }

        public static DateTime GetDate(string key)
        {
            return GetDate(key, DateTime.MinValue);
        }

        public static DateTime GetDate(string key, DateTime defaultValue)
        {
            return StudioPrefsDate.Parse(ObscuredPrefs.GetString(key, string.Empty), defaultValue);
        }

        public static void SetDate(string key, DateTime value)
        {
            ObscuredPrefs.SetString(key, StudioPrefsDate.Format(value));
        }
    }

    static class StudioPrefsDate
    {
        internal static string Format(DateTime value)
        {
            return value.ToUniversalTime().Ticks.ToString(CultureInfo.InvariantCulture);
        }

        internal static DateTime Parse(string stored, DateTime defaultValue)
        {
            long ticks;
            if (long.TryParse(stored, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
            {
                return new DateTime(ticks, DateTimeKind.Utc);
            }
            return defaultValue;
        }
    }
}
