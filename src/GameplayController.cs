using System;
using System.Collections;
using System.Collections.Generic;
using Studio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one level. It reads the level's row of the level table (shots, birds to rescue, star
/// scores), starts the level's boosts and monitors, counts the shots, the score and the bubbles
/// burst that the board reports, and ends the level: won once every bird is rescued, the continue
/// menu and then the lose menu when the shots run out. The board itself (the bubbles, the cannon's
/// flight) is the scene's; it calls ShootBubble and BubblesBurst.
/// </summary>
public class GameplayController : StudioSingletonScene<GameplayController>
{
    const int POINTS_PER_BUBBLE = 10;

    /// <summary>
    /// The cannon the bubbles leave from.
    /// </summary>
    public class Canon : MonoBehaviour
    {
        public void ResetCanon()
        {
            transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// The bubble waiting in the cannon: its id, and boost bubble ids above the plain colours.
    /// </summary>
    public class LoadedBubble : MonoBehaviour
    {
        public int id;

        public void UpdateRenderingOrder(int order)
        {
            foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>(true))
            {
                r.sortingOrder = order;
            }
        }
    }

    public Text txtRemainingBubble;
    public Canon canon;
    public ArrowController _shootArrow;
    public LoadedBubble _loadedBubble;

    public float flyingSpeed = 0.12f;
    public float shootGap = 0.3f;
    public float loadingBubbleTime = 0.3f;
    public float loadingBubbleSwapTime = 0.25f;

    public bool gamePaused;
    public bool gameStarted;
    public bool gameEnded;
    public bool allLoadingDone;
    public bool allBirdRescued;
    public bool levelCleared;
    public bool isGameAboutToWin;
    public bool isPeeking;
    public bool isBossDeathAnimationStart;
    public bool canPlayNextLevel;
    public bool _usingArrow;
    public bool IsGameTouchActive = true;

    public int remainBubbleShoot;
    public int requiredSquirrel;
    public int currentScore;
    public int levelUpMinBalls;
    public int[] starTargets = new int[3];
    public float brustBubbleCount;

    public Func<bool> IsPlusBubblePowerComplete;
    public Func<bool> IsSplashPowerComplete;

    bool doubleScore;
    bool plusBalls;
    bool splash;
    bool bonusWaitingBubble;
    bool plusBubbleEffectDone;
    bool continueOffered;

    protected override void Awake()
    {
        base.Awake();
        IsPlusBubblePowerComplete = () => plusBubbleEffectDone;
        IsSplashPowerComplete = () => !splash || allLoadingDone;
    }

    void Start()
    {
        if (GlobalData.IsBonusLevel())
        {
            starTargets = new[] { 1, 2, 3 };
            remainBubbleShoot = int.MaxValue;
            StudioSingletonScene<BonusGameplayController>.Instance.Initialize();
            StudioSingletonScene<BonusGameplayController>.Instance.ShowTopBar();
            StudioSingletonScene<GameplayAnimReporter>.Instance.GameStarting();
            gameStarted = true;
            allLoadingDone = true;
            return;
        }
        StartLevel();
    }

    /// <summary>
    /// Sets the level up from its row of the level table and starts everything that runs with it.
    /// </summary>
    void StartLevel()
    {
        int level = GlobalData.GetCurrentLevel();
        GlobalData.LevelConfigData config = GlobalData.LevelConfigDataMap[level];
        requiredSquirrel = config.Birds;
        remainBubbleShoot = config.Balls;
        starTargets = new[] { config.StarOneScore, config.StarTwoScore, config.StarThreeScore };
        RefreshLevelUpMinBalls();
        UpdateShotsText();

        StudioSingleton<LevelPlayMonitor>.Instance.LevelStarted(level);
        StudioSingleton<LevelUpMonitor>.Instance.LevelStarted(level);
        StudioSingleton<BoostManager>.Instance.MarkPreLevelBoostUsed();
        StudioSingleton<BoostManager>.Instance.LevelStarted();
        if (StudioSingletonScene<GameplayAnimReporter>.HasInstance)
        {
            StudioSingletonScene<GameplayAnimReporter>.Instance.GameStarting();
        }
        if (StudioSingletonScene<GameSceneController>.HasInstance)
        {
            StudioSingletonScene<GameSceneController>.Instance.ManageHud(true, true, true);
            StudioSingletonScene<GameSceneController>.Instance.SetLantern();
        }
        GameplayScoreBoard scoreBoard = FindObjectOfType<GameplayScoreBoard>();
        if (scoreBoard != null)
        {
            scoreBoard.Initialize();
        }
        gameStarted = true;
        allLoadingDone = true;
    }

    void Update()
    {
        if (!gameStarted || gameEnded)
        {
            return;
        }
        if (GlobalData.IsBonusLevel())
        {
            if (StudioSingletonScene<BonusGameplayController>.Instance.IsTimeOver())
            {
                StudioSingletonScene<BonusGameplayController>.Instance.BonusLevelComplete();
            }
            return;
        }
        if (allBirdRescued)
        {
            Win();
        }
        else if (remainBubbleShoot <= 0 && !continueOffered)
        {
            continueOffered = true;
            IsGameTouchActive = false;
            StudioSingletonScene<GameSceneController>.Instance.ShowContinueMenu(true);
        }
    }

    #region The board's reports

    /// <summary>
    /// The board shot the loaded bubble.
    /// </summary>
    public void ShootBubble()
    {
        if (!IsGameTouchable())
        {
            return;
        }
        remainBubbleShoot--;
        UpdateShotsText();
        if (_loadedBubble != null)
        {
            _loadedBubble.id = 0;
        }
        StudioSingleton<LevelPlayMonitor>.Instance.BallShot();
        if (StudioSingletonScene<GameplayAnimReporter>.HasInstance)
        {
            StudioSingletonScene<GameplayAnimReporter>.Instance.Throw();
        }
    }

    /// <summary>
    /// The board burst bubbles of one id: they score, light the lantern and count for the quest.
    /// </summary>
    public void BubblesBurst(int count, int bubbleId)
    {
        currentScore += count * POINTS_PER_BUBBLE * (doubleScore ? 2 : 1);
        brustBubbleCount += count;
        StudioSingletonScene<GameSceneController>.Instance.updateLantern();
        if (brustBubbleCount >= AppConfig.burstCount)
        {
            // A full lantern starts again and gives the character's power bubble.
            brustBubbleCount = 0;
            ConvertToBoostBubble(AppConfig.power_up_assign_value);
        }
        for (int i = 0; i < count; i++)
        {
            StudioSingleton<StudioQuestManager>.Instance.BallBurst(bubbleId);
            if (GlobalData.IsBonusLevel())
            {
                StudioSingletonScene<BonusGameplayController>.Instance.OnRewardBubbleBurst(bubbleId, transform.position);
            }
        }
    }

    /// <summary>
    /// The player took the continue offer: more shots and the level goes on.
    /// </summary>
    public void Continue()
    {
        remainBubbleShoot += AppConfig.CONTINUE_BALLS;
        continueOffered = false;
        IsGameTouchActive = true;
        UpdateShotsText();
        StudioSingletonScene<GameSceneController>.Instance.ShowContinueMenu(false);
        if (StudioSingletonScene<GameplayAnimReporter>.HasInstance)
        {
            StudioSingletonScene<GameplayAnimReporter>.Instance.Continue();
        }
    }

    /// <summary>
    /// The player turned the continue offer down: the level is lost.
    /// </summary>
    public void GiveUp()
    {
        gameEnded = true;
        IsGameTouchActive = false;
        StudioSingletonScene<GameSceneController>.Instance.ShowContinueMenu(false);
        StudioSingletonScene<GameSceneController>.Instance.ShowLoseMenu(true);
        StudioSingleton<LevelPlayMonitor>.Instance.LevelFinished(false, LevelSelectController.UsingLevelUp, currentScore);
        if (StudioSingletonScene<GameplayAnimReporter>.HasInstance)
        {
            StudioSingletonScene<GameplayAnimReporter>.Instance.Lose();
        }
    }

    #endregion

    /// <summary>
    /// Every bird is rescued: the score, stars and next level are saved, the reports go out and the
    /// win menu shows.
    /// </summary>
    void Win()
    {
        gameEnded = true;
        levelCleared = true;
        isGameAboutToWin = true;
        IsGameTouchActive = false;
        int level = GlobalData.GetCurrentLevel();

        LevelPlayerPrefs.SetScore(level, currentScore);
        int stars = LevelPlayerPrefs.GetStar(level, currentScore);
        bool newLevel = LevelPlayerPrefs.SetUnlock(level + 1);
        if (newLevel)
        {
            LevelSelectController.NewUnlockedLevel = level + 1;
            LevelSelectController.FinishedMoveSquirrelIcon = false;
            LevelSelectController.NewLevelRewardReceived = false;
            StudioSingleton<ScoreManager>.Instance.SubmitScore(level + 1);
        }
        canPlayNextLevel = level + 1 <= StudioSingleton<ScoreManager>.Instance.MAX_LEVELS;

        StudioSingleton<LevelPlayMonitor>.Instance.LevelFinished(true, LevelSelectController.UsingLevelUp, currentScore);
        StudioSingleton<StudioQuestManager>.Instance.LevelWon(stars);
        if (GlobalData.IsDragonLevel())
        {
            StudioSingleton<StudioQuestManager>.Instance.KilledDragon(StudioSingletonScene<LevelCharacterManager>.Instance.selectedDragon.me);
        }
        StudioSingleton<GoalManager>.Instance.CompletedLevel(level);
        StudioSingleton<StudiosGoalManager>.Instance.ReportLevelCompleted(level);
        StudioSingleton<GameServiceManager>.Instance.ReportAllLevelAchievements(level);

        if (StudioSingletonScene<GameplayAnimReporter>.HasInstance)
        {
            StudioSingletonScene<GameplayAnimReporter>.Instance.Win();
        }
        StudioSingletonScene<GameSceneController>.Instance.ShowWinMenu(true);
        if (StudioSingletonScene<GiftUI>.HasInstance)
        {
            StudioSingletonScene<GiftUI>.Instance.AwardPendingGifts();
        }
        if (UnlockManager.RATE_LEVELS.Contains(level) && StudioSingletonSafe<RateDialog>.HasInstance)
        {
            StudioSingletonSafe<RateDialog>.Instance.Prompt();
        }
    }

    void UpdateShotsText()
    {
        if (txtRemainingBubble != null)
        {
            txtRemainingBubble.text = Mathf.Max(0, remainBubbleShoot).ToString();
        }
    }

    #region State the HUD and boosts ask for

    public bool IsGameActive()
    {
        return gameStarted && !gameEnded && !gamePaused;
    }

    public bool IsGameTouchable()
    {
        return IsGameActive() && IsGameTouchActive && allLoadingDone;
    }

    public bool HasLoadedBubble()
    {
        return _loadedBubble != null && _loadedBubble.gameObject.activeInHierarchy;
    }

    public bool HasLoadedBoostBall(int bubbleId)
    {
        return HasLoadedBubble() && _loadedBubble.id == bubbleId;
    }

    public bool HasLoadedBoostBall(List<int> bubbleIds)
    {
        return HasLoadedBubble() && bubbleIds.Contains(_loadedBubble.id);
    }

    public Vector3 GetLoadedBubblePos()
    {
        return _loadedBubble != null ? _loadedBubble.transform.position : canon.transform.position;
    }

    public bool CanLoadBoostBubble()
    {
        return IsGameTouchable() && HasLoadedBubble();
    }

    public bool HasDoubleScore()
    {
        return doubleScore;
    }

    public bool HasPlusBalls()
    {
        return plusBalls;
    }

    public bool HasSplash()
    {
        return splash;
    }

    public bool CanAwardBonusWaitingBubble()
    {
        return !bonusWaitingBubble;
    }

    /// <summary>
    /// While level-up is on, the shots never fall below the level's extra balls.
    /// </summary>
    public void RefreshLevelUpMinBalls()
    {
        levelUpMinBalls = StudioSingleton<LevelUpMonitor>.Instance.GetExtraBalls(GlobalData.GetCurrentLevel());
        if (LevelSelectController.UsingLevelUp && remainBubbleShoot < levelUpMinBalls)
        {
            remainBubbleShoot = levelUpMinBalls;
            UpdateShotsText();
        }
    }

    #endregion

    #region Boosts

    public void ConvertToBoostBubble(int bubbleId)
    {
        if (_loadedBubble != null)
        {
            _loadedBubble.id = bubbleId;
        }
    }

    /// <summary>
    /// A boost the player picked in the level: the boost dialog converts the bubble and reports it.
    /// </summary>
    public void LoadBoostBubble(BoostType boost)
    {
        StudioSingletonSafe<BoostDialogUI>.Instance.ChangeToBoostBubble(boost);
    }

    /// <summary>
    /// The loaded bubble becomes the boost's bubble after the delay.
    /// </summary>
    public void LoadBoostBubble(BoostType boost, float delay)
    {
        allLoadingDone = false;
        StartCoroutine(LoadLater(boost, delay));
    }

    IEnumerator LoadLater(BoostType boost, float delay)
    {
        yield return new WaitForSeconds(delay);
        ConvertToBoostBubble(boost.GetBoostBubbleId());
        allLoadingDone = true;
    }

    /// <summary>
    /// A boost bubble flown in from the character reached the cannon.
    /// </summary>
    public void SetBoostBubble(Transform boostBubble, int zOrder)
    {
        if (_loadedBubble != null)
        {
            boostBubble.position = _loadedBubble.transform.position;
            _loadedBubble.UpdateRenderingOrder(zOrder);
        }
    }

    public void BoostBubbleLoaded()
    {
        IsGameTouchActive = true;
    }

    public void AwardPeekUp()
    {
        isPeeking = true;
    }

    public void ActivateDoubleScoreBoost()
    {
        doubleScore = true;
    }

    public void ActivatePlusBallsBoost()
    {
        plusBalls = true;
        plusBubbleEffectDone = false;
        remainBubbleShoot += AppConfig.PLUS_BALLS_BOOST_BALLS;
        UpdateShotsText();
        FindObjectOfType<BonusBubbleEffect>().ShowEffect();
    }

    public void SetCompletePlusBubbleEffect(bool done)
    {
        plusBubbleEffectDone = done;
    }

    public void ActivateSplashBoost()
    {
        splash = true;
    }

    public void ActivateBonusWaitingBubbleBoost()
    {
        bonusWaitingBubble = true;
    }

    /// <summary>
    /// Hides the bubbles still flying, as the level ends.
    /// </summary>
    public void HideFlyingBubbles()
    {
        IsGameTouchActive = false;
    }

    #endregion
}
