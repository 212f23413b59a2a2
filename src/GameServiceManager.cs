/*
 * Wraps the game service for leaderboards and achievements behind LoginManager's connection state.
 * The Show* methods open native screens only when connected; otherwise they start a login. The
 * Report* methods compare a value against tier thresholds and unlock at most one tier per call
 * through SubmitAchievement.
 */
using UnityEngine;
using Studio;


public class GameServiceManager : StudioSingleton<GameServiceManager>
{
    /// <summary>
    /// Achievement ids as registered with the game service. Each has a matching threshold in
    /// AchievementValues.
    /// </summary>
    public class AchievementIds
    {
        public const string PRIMARYSCHOOL = "PrimarySchool";
        public const string GARAGE = "Garage";
        public const string STORE = "Store";
        public const string RIVER = "River";
        public const string GARDEN = "Garden";
        public const string LIVINGROOM = "LivingRoom";
        public const string FACEBOOK = "Facebook";

        public const string RICH = "Rich";
        public const string RICHER = "Richer";
        public const string RICHEST = "Richest";
    }

    /// <summary>
    /// Thresholds a reported value must reach to unlock the achievement with the same name. The
    /// level tiers are level numbers, and the RICH tiers are compared with the gem count passed to
    /// ReportRich.
    /// </summary>
    public class AchievementValues
    {
        public const int PRIMARYSCHOOL = 16;
        public const int GARAGE = 73;
        public const int STORE = 130;
        public const int RIVER= 190;
        public const int GARDEN= 235;
        public const int LIVINGROOM= 290;
        public const int FACEBOOK = 0;

        public const int RICH = 200;
        public const int RICHER = 500;
        public const int RICHEST = 5000;
    }

    /// <summary>
    /// Leaderboard id opened by ShowLeaderboardHighScoreUI.
    /// </summary>
    public const string SCORE_LEADERBOARD_ID = "LevelScore";

    public void Initialize()
    {

    }

    public void ShowLeaderboardsUI()
    {
        if(PromptConnect())
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
        }
    }

    public void ShowLeaderboardHighScoreUI()
    {
        if(PromptConnect())
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardUI(SCORE_LEADERBOARD_ID);
        }
    }

    public void ShowAchievementUI()
    {
        if (PromptConnect())
        {
            UM_GameServiceManager.Instance.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// Tiers are tried from lowest to highest, and || stops at the first one unlocked. For example,
    /// with 600 gems and Rich not yet complete, only Rich is unlocked this call and Richer is
    /// revealed. Once the service reports Rich as complete, the next call skips it and unlocks
    /// Richer.
    /// </summary>
    public bool ReportRich(int gems)
    {
        if (!Studio.StudioSingleton<LoginManager>.Instance.IsConnected)
        {
            return false;
        }
        return SubmitAchievement(gems, AchievementValues.RICH, AchievementIds.RICH, AchievementIds.RICHER)
        || SubmitAchievement(gems, AchievementValues.RICHER, AchievementIds.RICHER, AchievementIds.RICHEST)
        || SubmitAchievement(gems, AchievementValues.RICHEST, AchievementIds.RICHEST);
    }

    public bool ReportFacebook()
    {
        if (!Studio.StudioSingleton<LoginManager>.Instance.IsConnected)
        {
            return false;
        }
        // The threshold is 0, so the value check always passes, and this unlocks the achievement
        // whenever the service does not yet report it complete.
        return SubmitAchievement(0, AchievementValues.FACEBOOK, AchievementIds.FACEBOOK);
    }

    /// <summary>
    /// Works the same way as ReportRich across the six level tiers: the first tier that is reached
    /// and incomplete is unlocked and the next is revealed. A player at level 80 unlocks
    /// PrimarySchool first, then Garage on later calls.
    /// </summary>
    public bool ReportAllLevelAchievements(int level)
    {
        if (!Studio.StudioSingleton<LoginManager>.Instance.IsConnected)
        {
            return false;
        }
        return SubmitAchievement(level, AchievementValues.PRIMARYSCHOOL, AchievementIds.PRIMARYSCHOOL, AchievementIds.GARAGE)
        || SubmitAchievement(level, AchievementValues.GARAGE, AchievementIds.GARAGE, AchievementIds.STORE)
        || SubmitAchievement(level, AchievementValues.STORE, AchievementIds.STORE, AchievementIds.RIVER)
        || SubmitAchievement(level, AchievementValues.RIVER, AchievementIds.RIVER, AchievementIds.GARDEN)
        || SubmitAchievement(level, AchievementValues.GARDEN, AchievementIds.GARDEN, AchievementIds.LIVINGROOM)
        || SubmitAchievement(level, AchievementValues.LIVINGROOM, AchievementIds.LIVINGROOM);
    }

    /// <summary>
    /// Returns true only when value meets achValue and the achievement still needs submitting. In
    /// that case it unlocks the achievement and, if given, reveals nextId, so that the following
    /// tier becomes visible.
    /// </summary>
    bool SubmitAchievement(int value, int achValue, string achId, string nextId = null)
    {
        if (value >= achValue)
        {
            if (NeedSubmit(achId))
            {
                UM_GameServiceManager.Instance.UnlockAchievement(achId);
                if (!string.IsNullOrEmpty(nextId))
                {
                    UM_GameServiceManager.Instance.RevealAchievement(nextId);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An achievement counts as done once its progress reaches 100 percent. The connection is
    /// checked again here because the service cannot be queried without it.
    /// </summary>
    bool NeedSubmit(string id)
    {
        return Studio.StudioSingleton<LoginManager>.Instance.IsConnected && UM_GameServiceManager.Instance.GetAchievementProgress(id) < 100f;
    }

    /// <summary>
    /// Returns true when already connected. Otherwise it starts a login and returns false, so the
    /// requested screen is not opened on this tap.
    /// </summary>
    bool PromptConnect()
    {
        if(!Studio.StudioSingleton<LoginManager>.Instance.IsConnected)
        {
            Studio.StudioSingleton<LoginManager>.Instance.Connect();
            return false;
        }
        return true;
    }
}
