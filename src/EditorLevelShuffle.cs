/*
 * Randomly swaps level definitions between levels of the same batch when the scene starts, in the
 * CSV config and in the matching per-level text files. Awake first turns the paths into absolute
 * ones under Application.dataPath. Start then walks minLevel to maxLevel in batches and calls
 * FixIt for each. FixIt maps each eligible level to another level of the same batch, puts the
 * mapped row into the CSV renumbered to the original level, and copies the mapped level's file
 * text. While isDryRun is set, it only logs.
 */
using System.Collections.Generic;
using System.IO;
using Opencoding.CommandHandlers;
using Studio;
using Studio.ExtensionMethods;
using UnityEngine;

public class EditorLevelShuffle : MonoBehaviour
{
    /// <summary>
    /// Relative defaults; Awake replaces all three with absolute paths before Start reads them.
    /// </summary>
    private static string FOLDER = "/Bubble Shooter Original/Resources/MapData/";

    private static string CONFIG_FILE = $"{FOLDER}GameLevelsConfigNew.csv";
    /// <summary>
    /// The doubled braces leave a literal {0} placeholder for string.Format to fill with a level
    /// number.
    /// </summary>
    private static string LEVEL_FILE_PRE = $"{FOLDER}Levels/config_level_data_{{0}}.txt";

    public bool isDryRun = true;

    // The given level is included in the config
    private int minLevel = 101;

    private int maxLevel = 1500;

    private int batchSize = 50;

    private void Awake()
    {
        FOLDER = Application.dataPath + "/Bubble Shooter Original/Resources/MapData/";

        CONFIG_FILE = FOLDER + "GameLevelsConfigNew.csv";
        LEVEL_FILE_PRE = FOLDER + "Levels/config_level_data_{0}.txt";
    }
    private void Start()
    {
        // split into batch of 50
        var currentStart = minLevel;
        // With 101 to 1500 and size 50 this gives 28 batches: 101–150, 151–200 and so on up to
        // 1451–1500; a one-level batch would be skipped.
        while (currentStart <= maxLevel)
        {
            var currentEnd = Mathf.Min(currentStart + batchSize - 1, maxLevel);
            if (currentStart < currentEnd)
                FixIt(currentStart, currentEnd);
            currentStart = currentEnd + 1;
        }
        Debug.LogWarning("---- Done -----");
    }

    private int GetLevel(string line)
    {
        // Parses the first comma field; an unparsable line logs a warning and returns 0, which
        // FixIt then skips.
        var lineLevelNo = 0;
        try
        {
            var lineParts = line.Split(",".ToCharArray());
            lineLevelNo = int.Parse(lineParts[0]);
        }
        catch (System.Exception)
        {
            Debug.LogWarning($"Cannot find level: {line}");
        }
        return lineLevelNo;
    }

    private void FixIt(int start, int end)
    {
        // Get levels those will be shuffled
        var shufflables = new List<int>();
        for (int i = start; i <= end; i++)
        {
            if (i <= 0)
                continue;

            // Double-boss levels stay in place and are left out of the mapping.
            if (GlobalData.IsDragonDoubleBossLevel(i))
                continue;

            shufflables.Add(i);
        }

        // Shuffle them, shadow copy
        var shuffled = new List<int>(shufflables);
        shuffled.Shuffle();

        Debug.LogWarning($"Shuffling [{start} , {end}]  = {shufflables.ToStudioString()}");

        // Create a map, where the mapped value will be assigned
        var levelShuffleMap = new Dictionary<int, int>();
        for (var i = 0; i < shufflables.Count; i++)
        {
            // Pairing index i of the original and reordered lists makes every level map to exactly
            // one level of the same batch.
            levelShuffleMap[shufflables[i]] = shuffled[i];
        }

        Debug.LogWarning(levelShuffleMap.ToStudioString());

        // Read csv file
        var csvLines = File.ReadAllLines(CONFIG_FILE);
        var newCsvLinesRowLookup = new Dictionary<int, string>();
        // Starts at 1 to skip the header row; a repeated level number keeps its last row.
        for (int i = 1; i < csvLines.Length; i++)
        {
            newCsvLinesRowLookup[GetLevel(csvLines[i])] = csvLines[i];
        }

        // Prepare some filenames:
        var existingLevelNameLookup = new Dictionary<int, string>();
        for (int i = start; i <= end; i++)
        {
            // Every file in the batch is read before any write, so copied text is always the
            // original content even after the target file was overwritten earlier in the loop; a
            // missing file throws.
            existingLevelNameLookup.Add(i, File.ReadAllText(string.Format(LEVEL_FILE_PRE, i)));
        }

        // Write new csv file
        var replaceable = csvLines.Clone() as string[];
        for (int i = 1; i < replaceable.Length; i++)
        {
            var lineLevelNo = GetLevel(replaceable[i]);
            if (lineLevelNo <= 0 || lineLevelNo < start || lineLevelNo > end || GlobalData.IsDragonDoubleBossLevel(lineLevelNo))
                continue;

            Debug.Log($" [{lineLevelNo}] Processing level: {replaceable[i]}");

            if (!levelShuffleMap.ContainsKey(lineLevelNo))
            {
                Debug.LogError($"Cannot find level in levelShuffleMap: {lineLevelNo}");
            }

            // Throws here if the key is missing; the error above is only logged.
            var distLevel = levelShuffleMap[lineLevelNo];

            if (distLevel == lineLevelNo)
                continue;

            Debug.Log($"Replacing Level [{lineLevelNo}] with [{distLevel}]");

            if (!newCsvLinesRowLookup.ContainsKey(distLevel))
            {
                Debug.LogError($"Cannot find level in existing config: {distLevel}");
            }

            replaceable[i] = newCsvLinesRowLookup[distLevel];

            if (!replaceable[i].StartsWith(distLevel.ToString()))
            {
                Debug.LogError($"Newline = {replaceable[i]} must start with : {distLevel}");
            }

            // Replace first number ( level number)
            replaceable[i] = lineLevelNo + replaceable[i].Substring(distLevel.ToString().Length);

            if (!isDryRun)
            {
                File.WriteAllText(string.Format(LEVEL_FILE_PRE, lineLevelNo), existingLevelNameLookup[distLevel]);
            }
        }

        if (!isDryRun)
        {
            // Written once per batch, and the next batch reads the file again, so later batches
            // see earlier changes.
            File.WriteAllLines(CONFIG_FILE, replaceable);
        }
    }
}
