/*
 * Keeps a gift configuration table up to date by downloading a CSV from a fixed cloud path,
 * caching its text in ObscuredPrefs together with a fetch date, and parsing either that cache or a
 * bundled Resources copy into a GameConfigFileData. Initialize, which RefreshPause also runs,
 * decides whether to download. A successful download stores the text and then calls
 * GameGiftConfig.LoadGameData. GetRawData always parses the bundled file first and returns the
 * cached cloud copy only when its version is strictly higher. ParseLevelConfig reads a version
 * row, skips an optional header row, and keeps the data row whose first column matches the
 * device's advertiser id.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Studio;

public class GameGiftConfigDownloader : StudioSingleton<GameGiftConfigDownloader>
{
    private const int REFRESH_HOURS = 0;

    public const int COL_DATA = 0;

    private const int COL_VALUE1 = 1,
        COL_VALUE2 = 2,
        COL_VALUE3 = 3,
        COL_VALUE4 = 4,
        COL_VALUE5 = 5;

    public const string CONFIG_FILE_NAME = "GiftConfig";
    private const string RESOURCE_FOLDER_PATH = "GameData/";
    public const string CONFIG_FILE_EXTENSION = ".csv";

    private const string PP_KEY = "GameGiftConfigKey" + CONFIG_FILE_NAME;
    private const string PP_LAST_FETCH_DATE = "GameGiftConfigFetchDate" + CONFIG_FILE_NAME;

    public const string RESOURCE_PATH = RESOURCE_FOLDER_PATH + CONFIG_FILE_NAME;

    public const string CLOUD_PATH = "https://config.example/bubbleicepop/" + CONFIG_FILE_NAME + CONFIG_FILE_EXTENSION;

    public int gameConfigVersion = 0;

    public bool CanLoadFromCloud = true;

    public void Initialize()
    {
        // A download starts when nothing is cached or when the last fetch is more than
        // REFRESH_HOURS old. With REFRESH_HOURS at 0, any positive elapsed time passes, so a call
        // made any time after a stored fetch downloads again.
        if (string.IsNullOrEmpty(ObscuredPrefs.GetString(PP_KEY))
            || DateTime.UtcNow.Subtract(StudioPlayerPrefs.GetDate(PP_LAST_FETCH_DATE)).TotalHours > REFRESH_HOURS)
        {
            DownloadNow();
        }
    }

    public void DeleteCache()
    {
        // Clearing both keys makes the next Initialize download, because the empty cached text
        // fails the first check.
        ObscuredPrefs.DeleteKey(PP_KEY);
        PlayerPrefs.DeleteKey(PP_LAST_FETCH_DATE);
    }

    public void DownloadNow()
    {
        DownloadText.Instance.Download(CLOUD_PATH, FileDownloaded, true);
    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        Initialize();
    }

    private void FileDownloaded(string fileText)
    {
        // An empty or null result is ignored, which leaves the previous cache and fetch date
        // untouched.
        if (!string.IsNullOrEmpty(fileText))
        {
            StudioLog.Dbg("New File Downloaded... " + fileText);
            // The cache and date are written before LoadGameData is called, so a read of PP_KEY
            // from there gets the new text.
            ObscuredPrefs.SetString(PP_KEY, fileText);
            StudioPlayerPrefs.SetDate(PP_LAST_FETCH_DATE, System.DateTime.UtcNow);

            GameGiftConfig.LoadGameData();
        }
    }

    public GameConfigFileData GetRawDataLocal()
    {
        //Load local file
        TextAsset dataFile = (TextAsset)Resources.Load(RESOURCE_PATH, typeof(TextAsset));
        // Parses the bundled copy under Resources. The file must exist, because the result of
        // Resources.Load is used without a null check.
        return ParseLevelConfig(dataFile.ToString());
    }

    public GameConfigFileData GetRawData()
    {
        GameConfigFileData rawLocalData = GetRawDataLocal();

        // gameConfigVersion starts as the bundled version and is raised only when the cloud copy
        // wins below.
        gameConfigVersion = rawLocalData.Version;

        // Check if Cloud config data is valid
        try
        {
            if (CanLoadFromCloud)
            {
                string cloudConfigString = ObscuredPrefs.GetString(PP_KEY);
                if (!string.IsNullOrEmpty(cloudConfigString))
                {
                    GameConfigFileData rawCloudData = ParseLevelConfig(cloudConfigString);

                    StudioLog.Dbg(string.Format("Level Config Local: [{0}] Cloud: {1}", rawLocalData.Version, rawCloudData.Version));
                    // Ties go to the bundled data. Local 3 against cloud 3 returns local, while
                    // cloud 4 returns the cloud copy and sets gameConfigVersion to 4.
                    if (rawLocalData.Version >= rawCloudData.Version)
                    {
                        StudioLog.Dbg("Local Version High then Cloud Version...");
                        return rawLocalData;
                    }

                    StudioLog.Dbg(string.Format("---- EDITOR: Reading Cloud Level config with higher version [{0}] >= Cloud [{1}]",
                        rawCloudData.Version, rawLocalData.Version));

                    gameConfigVersion = rawCloudData.Version;
                    return rawCloudData;
                }
            }
        }
        catch (Exception e)
        {
            // Any exception while parsing the cached text falls through to the bundled data below.
            StudioLog.Exception(e, this);
        }

        StudioLog.Info("- Reading level config data from local ---" + rawLocalData.Version);
        return rawLocalData;
    }

    // Static Support methods

    public static GameConfigFileData ParseLevelConfig(String input)
    {
        GameConfigFileData data = new GameConfigFileData();

        // Both \r and \n split rows and empty entries are dropped, so CRLF endings and blank lines
        // produce no rows.
        String[] rows = input.Split(new Char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

        int extraRows = 0;

        // A first row such as "version,3" or "Version\t3" splits into ["version","3"] and gives
        // Version 3. Without that prefix, Version is left as constructed and row 0 is read as
        // data.
        if (rows.Length > 0 && rows[0].StartsWith("version", StringComparison.OrdinalIgnoreCase))
        {
            extraRows++;

            String[] columns = rows[0].Split(new Char[] { '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);

            try
            {
                data.Version = int.Parse(columns[1]);
                StudioLog.Dbg("Editor : CONFIG Version = " + data.Version);
            }
            catch (Exception e)
            {
                StudioLog.Error("Invalid Version: " + rows[0] + ":" + e.Message);
            }
        }
        else
        {
            StudioLog.Error("No Version found in level csv");
        }

        // A second row beginning with "Level" is taken as a column header and skipped along with
        // the version row.
        if (rows.Length > 1 && rows[1].StartsWith("Level", StringComparison.OrdinalIgnoreCase))
        {
            extraRows++;
        }

        int newLength = rows.Length - extraRows;

        for (int i = 0; i < newLength; i++)
        {
            String rowString = rows[i + extraRows];

            // Split rowString into columns
            String[] columns = rowString.Split(new Char[] { '\t', ',' });

            try
            {
                string appId = columns[0];

                // Only the row for this device's advertiser id is kept. If several rows match, the
                // last one parsed overwrites Data; if none match, Data is left as constructed.
                if (appId.Equals(StudioSingleton<StudioIdentifiers>.Instance.StudioAdvertiserId))
                {
                    // Columns 1 to 3 must be integers and columns 4 and 5 must exist. A bad number
                    // or a short row throws, and the catch below skips just that row.
                    var row = new GameGiftConfig.GameConfigData(int.Parse(columns[1]), int.Parse(columns[2]),
                        int.Parse(columns[3]), columns[4], columns[5]);

                    data.Data = row;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Invalid level config row: " + columns + " : " + e.Message);
            }
        }

        return data;
    }

}
