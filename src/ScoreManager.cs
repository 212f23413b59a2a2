/*
 * Keeps the player's best score in ObscuredPrefs and merges it with the game-service leaderboard
 * score, keeping the larger. Initialize reads the local value, unlocks levels from it and
 * subscribes GameServiceDataLoaded to the player-connected event. That handler unsubscribes
 * itself, merges the cloud score when its timed event is ready and re-checks level unlocks after a
 * delay. SubmitScore stores a new best locally and sends it to the leaderboard when logged in.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Pattern;
using Studio;
using System;
using System.Text;
using UnityEngine;

public class ScoreManager : StudioSingleton<ScoreManager>
{
    public const string HIGH_SCORE_PP = "HighScorePP";
    private const string EVENT_HIGH_SCORE = "EventFetchScore";
    /// <summary>
    /// Shared by the merge paths: ReadScore overwrites it from prefs, and the merges only ever
    /// raise it.
    /// </summary>
    public long HighScore;
    public int MAX_LEVELS { get { return LevelSelectController.MAXLEVEL; } }

    /// <summary>
    /// 1. Read max-score from PlayerPrefs
    /// 2. Connect to Game services
    /// 3. In OnPlayerConnected read Game service highscore
    /// 4. Sync max highScore = max(PlayerPrefs, GameService highscore)
    /// </summary>  

    #region Actions In Initialize - ReadScore, CheckLevelsAreUnlocked, 
    public void Initialize()
    {
        ReadScore();

        StudioLog.Info("ScoreManager : Local HighScore = " + HighScore);
        CheckLevelsAreUnlocked(HighScore);
        // Removing before adding keeps a second Initialize from subscribing the handler twice.
        UM_GameServiceManager.OnPlayerConnected -= GameServiceDataLoaded;
        UM_GameServiceManager.OnPlayerConnected += GameServiceDataLoaded;


    }
    public void GameServiceDataLoaded()
    {
        // Unsubscribing first makes the handler run once per subscription, even when later
        // connections fire the event again.
        UM_GameServiceManager.OnPlayerConnected -= GameServiceDataLoaded;

        // IsReady returns false for a name that was never registered, so the cloud score is read
        // only once the event exists and its time has come. A successful read then pushes the
        // event 48 hours ahead.
        if (StudioEventManager.Instance.IsReady(EVENT_HIGH_SCORE))
        {
            var playerScore = Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore(GameServiceManager.SCORE_LEADERBOARD_ID, UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS_WITH_PLAYER);
            if (playerScore != null)
            {
                var highScoreCloud = playerScore.LongScore;
                StudioLog.Info("ScoreManager highScoreCloud = " + highScoreCloud);
                if (HighScore < highScoreCloud)
                    HighScore = highScoreCloud;

                StudioEventManager.Instance.ResetRegisterEventHours(EVENT_HIGH_SCORE, 48);

            }
            SaveScores();
            LeanTween.delayedCall(this.gameObject, 5f, () =>
            {
                // This function should not be called too frequently, this will delay any ui updated pending
                // because level data is not there
                CheckLevelsAreUnlocked(HighScore, true);
            });
        }

    }

    /// <summary>
    /// Same merge as GameServiceDataLoaded but without the event gate or the delay, so every call
    /// reads the cloud score and fills in levels at once.
    /// </summary>
    public void LoadDataFromGameService()
    {

        var playerScore = Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore(GameServiceManager.SCORE_LEADERBOARD_ID, UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS_WITH_PLAYER);
        if (playerScore != null)
        {
            var highScoreCloud = playerScore.LongScore;
            Debug.Log("Cloud HighScore = " + highScoreCloud);
            if (HighScore < highScoreCloud)
                HighScore = highScoreCloud;
        }
        SaveScores();
        CheckLevelsAreUnlocked(HighScore, true);
    }

    #endregion
    /// <summary>
    /// Only a score above the stored best is saved and sent, and the local save happens even when
    /// not connected.
    /// </summary>
    public void SubmitScore(int score)
    {
        if (score > HighScore)
        {
            HighScore = score;

            SaveScores();
            if (LoginManager.Instance.IsConnected)
            {
                if (AppInfoReader.Instance.IsFutureVersion() && score >= 2600)
                {
                    StudioLog.Warn("Not submitting Testing score : " + score);
                    return;
                }
                Singleton<UM_GameServiceManager>.Instance.SubmitScore(GameServiceManager.SCORE_LEADERBOARD_ID, score, 0L);
            }
        }

    }

    public void ReadScore()
    {
        HighScore = ObscuredPrefs.GetLong(HIGH_SCORE_PP);

    }
    public void SaveScores()
    {
        ObscuredPrefs.SetLong(HIGH_SCORE_PP, HighScore);
    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        ReadScore();
    }

    /// <summary>
    /// Example: levelNumber 5 with setScore true walks levels 1 to 5 and gives each level with a
    /// zero score the score for 1 to 3 random stars, then unlocks level 5. The loop also stops
    /// below MAX_LEVELS. Callers here pass HighScore.
    /// </summary>
    public void CheckLevelsAreUnlocked(long levelNumber, bool setScore = false)
    {
        if (setScore)
        {
            StringBuilder debugString = new StringBuilder();
            for (int i = 1; i <= levelNumber && i < MAX_LEVELS; i++)
            {
                if (LevelPlayerPrefs.GetScore(i) == 0)
                {
                    debugString.Append(i).Append(",");
                    // I don't know what to star give I would play at least once
                    LevelPlayerPrefs.SetScore(i, LevelPlayerPrefs.GetScoreForStar(i, UnityEngine.Random.Range(1, 4)));
                }
            }
        }
        StudioLog.Warn("ScoreManager: Default setting score: " + levelNumber);
        LevelPlayerPrefs.SetUnlock((int)levelNumber);
    }

    /// <summary>
    /// Like the setScore path above, but fills only the levels below levelNumber, e.g. 1 to 4 for
    /// 5.
    /// </summary>
    public void UnlockedLevels(long levelNumber)
    {
        for (int i = 1; i <= levelNumber - 1 && i < MAX_LEVELS; i++)
        {
            if (LevelPlayerPrefs.GetScore(i) == 0)
            {
                LevelPlayerPrefs.SetScore(i, LevelPlayerPrefs.GetScoreForStar(i, UnityEngine.Random.Range(1, 4)));
            }
        }
        LevelPlayerPrefs.SetUnlock((int)levelNumber);
    }

}
