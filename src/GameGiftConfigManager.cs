/*
 * Holds gift and cross-promotion config types and a static loader for them. LoadGameData replaces
 * the static GiftConfigDataMap with the downloader's raw data and only then initializes
 * AdminGiftChecker, so that call runs with the new data already stored. GameConfigFileData bundles
 * a version number, one GameConfigData and a map of CrossPromoData keyed by int. Its constructor
 * yields version 0, zero counts, empty strings and an empty map, so none of its fields starts
 * null.
 */
using System;
using System.Collections.Generic;
using Studio;

public class GameConfigFileData
{
    public int Version;
    public GameGiftConfig.GameConfigData Data;
    public Dictionary<int, GameGiftConfig.CrossPromoData> ToPromoteData;

    public GameConfigFileData()
    {
        this.Version = 0;
        this.Data =  new GameGiftConfig.GameConfigData(0, 0, 0, string.Empty, string.Empty);
        this.ToPromoteData = new Dictionary<int, GameGiftConfig.CrossPromoData>();
    }
}

public class GameGiftConfig: StudioSingleton<GameGiftConfig>
{
    /// <summary>
    /// A plain mutable record for one gift: every property has a public setter, so anything holding
    /// an instance can change it.
    /// </summary>
    public class GameConfigData
    {
        public int CoinsCount
        {
            get;
            set;
        }

        public int LevelsOpen
        {
            get;
            set;
        }

        public int GiftCode
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public string Title
        {
            get;
            set;
        }

        public GameConfigData(int coinsCount, int levelsOpen, int giftCode, string _message, string _title)
        {
            this.CoinsCount = coinsCount;
            this.LevelsOpen = levelsOpen;
            this.GiftCode = giftCode;
            this.Message = _message;
            this.Title = _title;
        }

        public override string ToString()
        {
            return string.Format("[GameConfigData: CoinsCount={0}, LevelsOpen={1}, GiftCode={2},Message={3},Title={4}, ]", CoinsCount, LevelsOpen, GiftCode,Message,Title);
        }
    }

    /// <summary>
    /// Unlike GameConfigData, these values are fixed by the constructor because the setters are
    /// private.
    /// </summary>
    public class CrossPromoData
    {
        public string AppName
        {
            get;
            private set;
        }
        public string AndroidLink
        {
            get;
            private set;
        }
        public string iOSLink
        {
            get;
            private set;
        }
        public string AppIcon
        {
            get;
            private set;
        }
        public int PromoteLevel
        {
            get;
            private set;
        }
        public CrossPromoData(string appName, string androidLink, string iosLink, string appIcon, int promoteLevel)
        {
            this.AppName = appName;
            this.AndroidLink = androidLink;
            this.iOSLink = iosLink;
            this.AppIcon = appIcon;
            this.PromoteLevel = promoteLevel;
        }
        public override string ToString ()
        {
            return string.Format ("[CrossPromoData: AppName={0}, AndroidLink={1}, iOSLink={2}, AppIcon={3}, PromoteLevel={4}]", AppName, AndroidLink, iOSLink, AppIcon, PromoteLevel);
        }
    }

    /// <summary>
    /// Static and created once, so one map is shared by every caller for the life of the app
    /// domain.
    /// </summary>
    public static Dictionary<string, GameGiftConfig.CrossPromoData> CrossPromoDataMap = new Dictionary<string, GameGiftConfig.CrossPromoData>();

    /// <summary>
    /// Stays null until LoadGameData runs, so readers before that point see no data.
    /// </summary>
    public static GameConfigFileData GiftConfigDataMap;

    public static void LoadGameData()
    {
        GiftConfigDataMap = GameGiftConfigDownloader.Instance.GetRawData();
        AdminGiftChecker.Instance.Initialize();
    }
}
