using System.Collections.Generic;
using Studio;

/// <summary>
/// The level being played and the level table: one LevelConfigData per level, read from the level
/// config (LevelsConfigDownloader), and the bonus round's config when a bonus level is played.
/// </summary>
public static class GlobalData
{
    /// <summary>
    /// One level's row of the level config: the birds to rescue, the shots, and the score of each star.
    /// </summary>
    public class LevelConfigData
    {
        public int Level;
        public int Birds;
        public int Balls;
        public int StarOneScore;
        public int StarTwoScore;
        public int StarThreeScore;

        public LevelConfigData(int level, int birds, int balls, int starOneScore, int starTwoScore, int starThreeScore)
        {
            Level = level;
            Birds = birds;
            Balls = balls;
            StarOneScore = starOneScore;
            StarTwoScore = starTwoScore;
            StarThreeScore = starThreeScore;
        }
    }

    /// <summary>
    /// One bonus round's row of the bonus config; a Duration of 0 means the default length.
    /// </summary>
    public class BonusLevelConfigData
    {
        public int Level;
        public int Duration;
        public int MinCoinBubble;
        public int MaxCoinBubble;
        public int MinBoostBubble;
        public int MaxBoostBubble;
        public int TimeBubbles;

        public BonusLevelConfigData(int level, int duration, int minCoinBubble, int maxCoinBubble, int minBoostBubble, int maxBoostBubble, int timeBubbles)
        {
            Level = level;
            Duration = duration;
            MinCoinBubble = minCoinBubble;
            MaxCoinBubble = maxCoinBubble;
            MinBoostBubble = minBoostBubble;
            MaxBoostBubble = maxBoostBubble;
            TimeBubbles = timeBubbles;
        }
    }

    public static Dictionary<int, LevelConfigData> LevelConfigDataMap = new Dictionary<int, LevelConfigData>();

    static int currentLevel = 1;
    static BonusLevelConfigData currentBonusConfig;

    public static void LoadLevelData()
    {
        LoadLevelData(false);
    }

    /// <summary>
    /// Builds the level table once; force rebuilds it, as after a newer config was downloaded.
    /// </summary>
    public static void LoadLevelData(bool force)
    {
        if (force || LevelConfigDataMap.Count == 0)
        {
            LevelConfigDataMap = StudioSingleton<LevelsConfigDownloader>.Instance.GetRawData();
            StudioLog.Info("Level table: " + LevelConfigDataMap.Count + " levels");
        }
    }

    public static int GetCurrentLevel()
    {
        return currentLevel;
    }

    /// <summary>
    /// The level to play next; it ends a bonus round.
    /// </summary>
    public static void SetCurrentLevel(int level)
    {
        currentLevel = level;
        currentBonusConfig = null;
        BonusLevelManager.IsBonusLevelActive = false;
    }

    public static bool IsValidLevel()
    {
        return LevelConfigDataMap.ContainsKey(currentLevel);
    }

    /// <summary>
    /// The next game is a bonus round, with one of the bonus configs picked at random.
    /// </summary>
    public static void SetCurrentBonusLevel()
    {
        var configs = new List<BonusLevelConfigData>(BonusLevelConfigDownloader.GetRawData().Values);
        currentBonusConfig = StudioRandom.pickRandom(configs);
    }

    public static bool IsBonusLevel()
    {
        return BonusLevelManager.IsBonusLevelActive;
    }

    public static BonusLevelConfigData GetCurrentBonusConfig()
    {
        return currentBonusConfig;
    }

    /// <summary>
    /// An enemy guards every 20th level, a mini boss every 50th and two bosses every 100th.
    /// </summary>
    public static bool IsDragonLevel(int level)
    {
        return level > 0 && (level % UnlockManager.DRAGON_GAP == 0 || level % UnlockManager.DRAGON_MINI_BOSS_GAP == 0);
    }

    public static bool IsDragonMiniBossLevel(int level)
    {
        return level > 0 && level % UnlockManager.DRAGON_MINI_BOSS_GAP == 0 && !IsDragonDoubleBossLevel(level);
    }

    public static bool IsDragonDoubleBossLevel(int level)
    {
        return level > 0 && level % UnlockManager.DRAGON_DOUBLE_BOSS_GAP == 0;
    }

    public static bool IsDragonLevel()
    {
        return !IsBonusLevel() && IsDragonLevel(currentLevel);
    }

    public static bool IsDragonMiniBossLevel()
    {
        return !IsBonusLevel() && IsDragonMiniBossLevel(currentLevel);
    }

    public static bool IsDragonDoubleBossLevel()
    {
        return !IsBonusLevel() && IsDragonDoubleBossLevel(currentLevel);
    }
}
