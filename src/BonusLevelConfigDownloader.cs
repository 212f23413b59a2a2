/*
 * Reads the bonus level table from a CSV text asset in Resources and turns it into config records
 * keyed by level number. ParseLevelConfig expects a "version" line first and an optional "Level"
 * header second, then one row per level. Bad rows are logged and skipped instead of stopping the
 * parse. GetRawData returns only the dictionary and drops the parsed version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Studio;

public class BonusLevelConfigDownloader
{
	public const string CONFIG_FILE_NAME = "BonusLevelsConfig";
	const string RESOURCE_FOLDER_PATH = "MapData/";
	public const string CONFIG_FILE_EXTENSION = ".csv";

	/// <summary>
	/// Resource path from which a given dataset config is downloaded.
	/// </summary>
	public const string RESOURCE_PATH = RESOURCE_FOLDER_PATH + CONFIG_FILE_NAME;

	const int EXPECTED_LENGTH = 7;
	const int COL_LEVEL = 0;
	const int COL_MIN_COIN_BUBBLE = 1;
	const int COL_MAX_COIN_BUBBLE = 2;
	const int COL_MIN_BOOST_BUBBLE = 3;
	const int COL_MAX_BOOST_BUBBLE = 4;
	const int COL_TIME_BUBBLES = 5;
	const int COL_DURATION = 6;

	public static Dictionary<int, GlobalData.BonusLevelConfigData> GetRawData()
	{
		BonusLevelConfigFileData rawData = GetRawDataLocal();
		return rawData.Data;
	}

    private static BonusLevelConfigFileData GetRawDataLocal()
    {
		TextAsset configFile = (TextAsset)Resources.Load(RESOURCE_PATH, typeof(TextAsset));
        return ParseLevelConfig(configFile.ToString());
    }

	private static BonusLevelConfigFileData ParseLevelConfig(string input)
	{
		BonusLevelConfigFileData fileData = new BonusLevelConfigFileData();

		// Splitting on both CR and LF with empty entries removed handles either line ending and
		// drops blank lines.
		var splittedLines = input.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		int linesConsumed = 0;
		// A missing or unreadable version is only logged; Version then stays 0.
		if(splittedLines.Length > 0 && splittedLines[0].StartsWith("version",StringComparison.OrdinalIgnoreCase))
		{
			linesConsumed++;
			string[] parts = splittedLines[0].Split(new[]{'\t',' ',','},System.StringSplitOptions.RemoveEmptyEntries);
			if(parts.Length < 2)
			{
				StudioLog.Error("Invalid Version: "+splittedLines[0]);
			}
			else
			{
				try
				{
					fileData.Version = int.Parse(parts[1]);
				}
				catch (System.Exception ex) {
					StudioLog.Error("Invalid Version: "+splittedLines[0] + ":"+ex.Message);
				}
			}
		}
		else
		{
			StudioLog.Error("No Version found in level csv");
		}

		if(splittedLines.Length > 1 && splittedLines[1].StartsWith("Level",StringComparison.OrdinalIgnoreCase))
		{
			linesConsumed++;
		}
		int lines = splittedLines.Length - linesConsumed;
		for (int i = 0; i < lines; i++)
		{
			string line = splittedLines[i+linesConsumed];
			// Empty entries are kept here. Two separators in a row therefore produce an empty
			// column that fails int.Parse and rejects the row, and so does a row with fewer than
			// seven columns.
			var splittedColumns = line.Split(new[] { '\t', ',', ' ' });
            try
            {
                int level = int.Parse(splittedColumns[COL_LEVEL]);
				int minCoinBubble = int.Parse(splittedColumns[COL_MIN_COIN_BUBBLE]);
				int maxCoinBubble = int.Parse(splittedColumns[COL_MAX_COIN_BUBBLE]);
				int minBoostBubble = int.Parse(splittedColumns[COL_MIN_BOOST_BUBBLE]);
				int maxBoostBubble = int.Parse(splittedColumns[COL_MAX_BOOST_BUBBLE]);
				int timeBubbles = int.Parse(splittedColumns[COL_TIME_BUBBLES]);
				int duration = int.Parse(splittedColumns[COL_DURATION]);
				
				// Columns run level, min coins, max coins, min boosts, max boosts, time bubbles,
				// duration, while the constructor takes duration second. The row "3,2,5,1,2,1,45"
				// gives level 3 with a 45 s duration. A repeated level number replaces the earlier
				// row.
				fileData.Data[level] = new GlobalData.BonusLevelConfigData(level, duration, minCoinBubble, maxCoinBubble, minBoostBubble, maxBoostBubble, timeBubbles);
            }
            catch (Exception ex)
            {
                Debug.LogError("Invalid level config row: " + splittedColumns.ToStudioString() + " : " + ex.Message);
            }
		}
		return fileData;
	}
}
