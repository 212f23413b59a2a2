/*
 * Loads map achievement boxes from a text resource and answers lookups by level. Initialize must
 * run before the lookup methods, because they iterate the list it builds. The first line of the
 * resource is skipped as a header. Every other line must split into exactly seven comma- or
 * space-separated values; lines that don't are logged and dropped.
 */
using System;
using Studio;
using System.Collections.Generic;

public class StudioMapAchievementManager : StudioSingleton<StudioMapAchievementManager> {
    private const string FILE_NAME = "MapData/config_achievement_boxes";

    private List<StudioMapAchievement> achievements;

    public void Initialize()
    {
        ReadAchievementsFromFile();
    }

    private void ReadAchievementsFromFile()
    {
        var result = UnityEngine.Resources.Load(FILE_NAME, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
        // Splitting on both CR and LF with empty entries removed handles either line ending; the
        // logged count still includes the header line.
        string[] datas = result.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        StudioLog.Info("Game has " + datas.Length + " map achievements ");

        achievements = new List<StudioMapAchievement>();
        // Starts at 1 to skip the header row.
        for (int i = 1; i < datas.Length; i++)
        {
            StudioMapAchievement achievement = ParseLine(datas[i]);
            if (achievement != null)
            {
                achievements.Add(achievement);
            }
        }

    }

    private StudioMapAchievement ParseLine(string line)
    {
        string[] datas = line.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Example: "12, a, b, c, 5, 10, 20" gives Level 12, LockedAnim a, OpeningAnim b,
        // UnlockedAnim c and RewardGems {5, 10, 20}; int.Parse throws on a non-numeric number
        // field instead of returning null.
        if (datas.Length != 7)
        {
            StudioLog.Error("Achievement must have 8 values in order: " + line);
            return null;
        }
        return new StudioMapAchievement()
        {
            Level = int.Parse(datas[0]),
            LockedAnim = datas[1],
            OpeningAnim = datas[2],
            UnlockedAnim = datas[3],
            RewardGems = new int[] {int.Parse(datas[4]), int.Parse(datas[5]), int.Parse(datas[6])},
        };
    }

    public bool IsAchievementLevel(int level)
    {
        // Levels outside 1 to MAXLEVEL return false without searching.
        if (level > 0 && level <= LevelSelectController.MAXLEVEL)
        {
           foreach (StudioMapAchievement achievement in achievements)
            {
                if (achievement.Level == level)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first entry with this level, or null; unlike IsAchievementLevel it applies no
    /// range check.
    /// </summary>
    public StudioMapAchievement GetAchievement(int level)
    {
        foreach (StudioMapAchievement achievement in achievements)
        {
            if (achievement.Level == level)
            {
                return achievement;
            }
        }

        return null;
    }
}

[Serializable]
public class StudioMapAchievement
{
    public int Level;
    public string LockedAnim;
    public string UnlockedAnim;
    public string OpeningAnim;
    public int[] RewardGems;
}
