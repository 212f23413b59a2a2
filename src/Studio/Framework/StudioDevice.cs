namespace Studio
{
    using System;
    using System.Globalization;
    using System.Text;
    using UnityEngine;

    /// <summary>
    /// Which store build this is; the game's builds for the Google and Apple stores are not Amazon's.
    /// </summary>
    public static class StudioLibSetting
    {
        public static bool IsAmazon()
        {
            return false;
        }

        public static bool IsAmazonRuntime()
        {
            return IsAmazon();
        }

        public static bool IsAmazonUnderground()
        {
            return false;
        }

        public static bool IsAmazonUndergroundRuntime()
        {
            return IsAmazonUnderground();
        }
    }

    /// <summary>
    /// Whether the device can reach the network now.
    /// </summary>
    public class StudioReachability : StudioSingleton<StudioReachability>
    {
        public bool IsReachable
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public bool IsOffline
        {
            get { return !IsReachable; }
        }
    }

    /// <summary>
    /// The ids that name this install: made once on the first launch and kept in PlayerPrefs, and
    /// the device's locale.
    /// </summary>
    public class StudioIdentifiers : StudioSingleton<StudioIdentifiers>
    {
        const string PP_KEY_DEVICE = "StudioIdentifiers.DeviceId";
        const string PP_KEY_ANDROID = "StudioIdentifiers.AndroidId";
        const string PP_KEY_ADVERTISER = "StudioIdentifiers.AdvertiserId";

        public class Locale
        {
            public string CountryCode { get; set; }
            public string CountryName { get; set; }
            public string LanguageCode { get; set; }
            public string LanguageName { get; set; }
        }

        public string DeviceId { get; private set; }
        public string AndroidId { get; private set; }
        public string AdvertiserId { get; private set; }
        public Locale UserLocale { get; private set; }

        public bool HasAdvId
        {
            get { return !string.IsNullOrEmpty(AdvertiserId); }
        }

        /// <summary>
        /// The advertiser id when the device gives one, else the install's own id.
        /// </summary>
        public string StudioAdvertiserId
        {
            get { return HasAdvId ? AdvertiserId : DeviceId; }
        }

        public void Initialize()
        {
            DeviceId = Kept(PP_KEY_DEVICE, Guid.NewGuid().ToString());
            AndroidId = Kept(PP_KEY_ANDROID, Guid.NewGuid().ToString("N").Substring(0, 16));
            AdvertiserId = Kept(PP_KEY_ADVERTISER, Guid.NewGuid().ToString());
            CultureInfo culture = CultureInfo.CurrentCulture;
            RegionInfo region = culture.Name.Length > 0 ? new RegionInfo(culture.Name) : new RegionInfo("US");
            UserLocale = new Locale
            {
                CountryCode = region.TwoLetterISORegionName,
                CountryName = region.EnglishName,
                LanguageCode = culture.TwoLetterISOLanguageName,
                LanguageName = culture.EnglishName
            };
        }

        public string GetIdentifier()
        {
            return StudioAdvertiserId;
        }

        static string Kept(string key, string fresh)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetString(key, fresh);
                PlayerPrefs.Save();
            }
            return PlayerPrefs.GetString(key);
        }
    }

    /// <summary>
    /// String helpers for right-to-left languages.
    /// </summary>
    public static class StudioExtensions
    {
        public static string Reverse(string value)
        {
            char[] chars = value.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        /// <summary>
        /// Reverses each run of digits, so a number reads right once the text is drawn right to left.
        /// </summary>
        public static string ValidateRTL(string value)
        {
            var result = new StringBuilder(value.Length);
            int i = 0;
            while (i < value.Length)
            {
                int start = i;
                while (i < value.Length && char.IsDigit(value[i]))
                {
                    i++;
                }
                if (i > start)
                {
                    result.Append(Reverse(value.Substring(start, i - start)));
                }
                else
                {
                    result.Append(value[i++]);
                }
            }
            return result.ToString();
        }
    }
}

namespace Studio.Constants
{
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Which kind of scene is active: home 3, map 4, game 5 by build index.
    /// </summary>
    public static class Levels
    {
        public static bool IsMenu()
        {
            return SceneManager.GetActiveScene().buildIndex == 3;
        }

        public static bool IsMap()
        {
            return SceneManager.GetActiveScene().buildIndex == 4;
        }

        public static bool IsGame()
        {
            return SceneManager.GetActiveScene().buildIndex == 5;
        }
    }
}
