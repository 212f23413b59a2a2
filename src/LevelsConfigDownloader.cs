/*
 * Picks the level configuration table the game uses, choosing between a copy bundled in Resources
 * and a copy downloaded from the cloud and cached in ObscuredPrefs. Initialize, also run from
 * RefreshPause, starts a download when the cache is empty or older than REFRESH_HOURS.
 * FileDownloaded stores the text with a UTC timestamp and then calls GlobalData.LoadLevelData.
 * GetRawData parses both copies with ParseLevelConfig and returns the one with the higher version
 * number, falling back to the bundled data. levelConfigVersion holds the version of whichever
 * table GetRawData last returned.
 */
using rowIds = Google2u.Localization.rowIds;
using GoogleSpreadsheetForUnity.Simple;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Studio;
using Google2u;
using System.Security.AccessControl;

public class LevelsConfigDownloader:StudioSingleton<LevelsConfigDownloader>
{
    /// <summary>
    /// Cache age in hours after which Initialize downloads again, compared against the stored fetch
    /// date.
    /// </summary>
    private const int REFRESH_HOURS = 6;
    private const int EXPECTED_LENGTH = 10;

   /// <summary>
   /// Zero-based column indices within a data row; ParseLevelConfig reads columns 0 to 4, 6 and 7
   /// and ignores the others.
   /// </summary>
   public  const int COL_LEVEL = 0;
    private const int COL_STAR1 = 1;
    private const int COL_STAR2 = 2;
    private const int COL_STAR3 = 3;
    private const int COL_AVG_WINBALLS = 4;
    public const int COL_DIFF_CATEGORY = 5;
    private const int COL_DIFF_SCORE = 6;
    private const int COL_BIRDS = 7;
    private const int COL_BALLS = 8;
    private const int COL_RANGE = 9;

    public const string CONFIG_FILE_NAME = "GameLevelsConfigNew";
    private const string RESOURCE_FOLDER_PATH = "MapData/";
    public const string CONFIG_FILE_EXTENSION = ".csv";

    /// <summary>
    /// Both preference keys end with the file name, so a different CONFIG_FILE_NAME gets its own
    /// cached text and fetch date.
    /// </summary>
    private const string PP_KEY = "LevelConfigKey"+ CONFIG_FILE_NAME;
    private const string PP_LAST_FETCH_DATE = "LevelConfigFetchDate"+ CONFIG_FILE_NAME;

    public const string RESOURCE_PATH = RESOURCE_FOLDER_PATH + CONFIG_FILE_NAME;
    public const string CLOUD_PATH = "http://levels.example/game/" + CONFIG_FILE_NAME + CONFIG_FILE_EXTENSION;

    /// <summary>
    /// Version of the table last returned by GetRawData; set to the bundled version first and
    /// raised only when the cloud copy wins.
    /// </summary>
    public int levelConfigVersion;

    /// <summary>
    /// When false, GetRawData ignores the cached cloud text and returns the bundled table.
    /// </summary>
    public bool CanLoadFromCloud = true;

    public void Initialize()
    {
        // A missing date defaults to DateTime.MinValue, giving a huge age, so a first run
        // downloads; a fetch 7 hours ago exceeds 6 and triggers a download, while exactly 6 hours
        // does not.
        if (string.IsNullOrEmpty(ObscuredPrefs.GetString(PP_KEY, null)) ||
            (DateTime.UtcNow.Subtract(StudioPlayerPrefs.GetDate(PP_LAST_FETCH_DATE, DateTime.MinValue)).TotalHours >
             REFRESH_HOURS))
            DownloadNow();
    }

    /// <summary>
    /// Clearing both keys makes the next Initialize download again, and GetRawData uses the bundled
    /// table until new text is cached.
    /// </summary>
    public void DeleteCache()
    {
        ObscuredPrefs.DeleteKey(PP_KEY);
        PlayerPrefs.DeleteKey(PP_LAST_FETCH_DATE);
    }

    public void DownloadNow()
    {
        // The downloaded text is delivered to FileDownloaded, which is passed as the callback.
        StudioSingleton<DownloadText>.Instance.Download(CLOUD_PATH, FileDownloaded, true);
    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        // Runs the staleness check again after the base handling, each time the base class
        // triggers RefreshPause.
        Initialize();
    }

    private void FileDownloaded(string fileText)
    {
        // An empty or null result leaves the previous cache and fetch date untouched, so the next
        // Initialize still sees the old age.
        if (string.IsNullOrEmpty(fileText)) return;

        ObscuredPrefs.SetString(PP_KEY, fileText);
        StudioPlayerPrefs.SetDate(PP_LAST_FETCH_DATE, DateTime.UtcNow);

        // The cache is written before this call, so any GetRawData reached from it reads the new
        // text.
        GlobalData.LoadLevelData(true);
    }

    public LevelConfigFileData GetRawDataLocal()
    {
        // Loads the bundled file as a TextAsset from the Resources path
        // MapData/GameLevelsConfigNew; ToString yields its text.
        TextAsset textAsset = (TextAsset) Resources.Load(RESOURCE_PATH, typeof(TextAsset));
        return ParseLevelConfig(textAsset.ToString());
    }

    public Dictionary<int, GlobalData.LevelConfigData> GetRawData()
    {
         // The bundled table is parsed first on every call, so its data and version are the result
         // on every path that doesn't pick the cloud copy.
         LevelConfigFileData localData = GetRawDataLocal();
        levelConfigVersion = localData.Version;

        try
        {
            if (CanLoadFromCloud)
            {
                string cloud = ObscuredPrefs.GetString(PP_KEY, string.Empty);
                if (!string.IsNullOrEmpty(cloud))
                {
                    LevelConfigFileData cloudData = ParseLevelConfig(cloud);

                    // Cloud wins only with a strictly higher version: bundled 3 and cloud 5
                    // returns the cloud data and sets levelConfigVersion to 5, while equal
                    // versions keep the bundled data.
                    if (localData.Version < cloudData.Version)
                    {
                        levelConfigVersion = cloudData.Version;
                        return cloudData.Data;
                    }

                    return localData.Data;
                }
            }
        }
        catch (Exception e)
        {
            // Any exception while reading or parsing the cached text is logged and the bundled
            // table is returned.
            StudioLog.Exception(e, this);
        }

       

        return localData.Data;
    }

    /// <summary>
    /// Parses text with an optional "version N" first row, an optional header row starting with
    /// "Level", then one level per row with fields separated by tab, comma or space.
    /// </summary>
    public static LevelConfigFileData ParseLevelConfig(string input)
    {
        LevelConfigFileData result = new LevelConfigFileData();

        // Splitting on both CR and LF with empty entries removed means CRLF endings and blank
        // lines yield no empty rows.
        var rows = input.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);

        int startIndex=0;
        // The keyword is matched case-insensitively, so "Version" and "VERSION" are accepted too.
        if (rows.Length > 0 && rows[0].StartsWith("version", StringComparison.OrdinalIgnoreCase))
        {
            //match found
            startIndex++;

            // Separators collapse here, so "version, 12" splits into "version" and "12" and the
            // version becomes 12; a non-numeric second token is logged and the version is left
            // unset.
            var splits = rows[0].Split(new[] {'\t',' ', ','}, StringSplitOptions.RemoveEmptyEntries);
            if (splits.Length < 2)
            {
                StudioLog.Error("Invalid Version: " + rows[0]);
            }
            else
            {
                try
                {
                    result.Version = int.Parse(splits[1]);
                }
                catch (Exception e)
                {
                    StudioLog.Error("Invalid Version: " + rows[0] + ":" + e.Message);
                }
            }
        }
        else
        {
            // Without a version row, startIndex stays 0 and the first row is parsed as a level
            // row.
            StudioLog.Error("Something wrong in level csv");
            //no version found
        }

        //remove keyword row
        if(rows.Length > 1)
            if (rows[1].StartsWith("Level", StringComparison.OrdinalIgnoreCase))
            {
                // Only the second row is tested for the header, whether or not a version row was
                // found.
                startIndex++;
            }


        // Number of data rows; the loop reads rows startIndex through rows.Length - 1.
        int endIndex = rows.Length - startIndex;

        for (int i = 0; i < endIndex; i++)
        {
            var row = rows[i + startIndex];
            // Separators do not collapse here, so two in a row produce an empty field that shifts
            // the columns and usually makes a parse below fail.
            var splits = row.Split(new[] {'\t', ',',' '});


            try
            {
                // A short row throws IndexOutOfRangeException and a non-number throws
                // FormatException; both are caught below and the row is skipped.
                int level = int.Parse(splits[COL_LEVEL]);
                int s1 = int.Parse(splits[COL_STAR1]);
                int s2 = int.Parse(splits[COL_STAR2]);
                int s3 = int.Parse(splits[COL_STAR3]);
                int winBall = int.Parse(splits[COL_AVG_WINBALLS]);

                int diffScore = int.Parse(splits[COL_DIFF_SCORE]);
                int ball = int.Parse(splits[COL_BIRDS]);

                // The indexer overwrites, so a repeated level number keeps the later row. Example:
                // "12,100,200,300,5,x,3,20" gives level 12, ball 20 from column 7, winBall +
                // diffScore = 5 + 3 = 8, and stars 100, 200, 300; column 5 is never parsed.
                result.Data[level] = new GlobalData.LevelConfigData(level, ball, winBall + diffScore, s1, s2, s3);
            }
            catch (Exception e)
            {
                // Logs the split fields of the bad row and moves on to the next row.
                Debug.LogError("Invalid level config row: " + splits.ToStudioString() +" : "+ e.Message);
                //invalid data found
            }
        }

        return result;
    }
}
