using UnityEngine;
using Studio;
using Google2u;
using UnityEngine.UI;

public class GameSceneController : StudioSingletonScene<GameSceneController>
{
    public Sprite exitDialogSprite;
    public GameObject PauseMenu;
    public GameObject WinMenu;
    public GameObject ContinueMenu;
    public GameObject LoseMenu;
    public Button settingButton;
    [SerializeField] GameObject scoreObj;
    [SerializeField] GameObject birdCountObj;
	[SerializeField] CanvasGroup boostCanvasGroup;
    [SerializeField] Canvas hudCanvas;
    [SerializeField] Canvas levelUpButton;
    [SerializeField] TweenMe topPanel;
    [SerializeField] TweenMe bottomPanel;
    [SerializeField] GridLayoutGroup boosterBar;
    [SerializeField] GameObject CollectBubbleUI;
    public GameObject CollectBubbleTutorial;

    [SerializeField] Image lanternImage;
    [SerializeField] GameObject lanternPFX;
    bool adding = true;

    private void OnEnable()
    {
        ContinueMenu.GetComponent<ContinueUI>().LevelStarted();
    }

    bool isBottomPanelActive;
    bool isTopPanelActive;

    public GameObject GetCollectBubbleUI
    {
        get
        {
            return CollectBubbleUI;
        }
    }

    /// <summary>
    /// Enables the bottom panel.
    /// </summary>
    /// <value>If set to <c>true</c> value.</value>
    public bool EnableBottomPanel
    {
        set
        {
            // Bonus levels always force the bottom panel off, whatever the caller passes.
            value = GlobalData.IsBonusLevel() ? false : value;
            settingButton.interactable = value;
            EnableBoostButtons = value;
            // Refreshing the lantern here means every enable or disable of the bottom panel
            // re-tweens the fill toward the current burst ratio.
            this.updateLantern();
        }
    }
      
    /// <summary>
    /// Enables the boost buttons.
    /// </summary>
    /// <value>If set to <c>true</c> value.</value>
    public bool EnableBoostButtons
    {
        set
        {
            if (boostCanvasGroup != null)
            {
                // Bonus levels keep booster buttons non-interactable even when enabling is
                // requested.
                value = GlobalData.IsBonusLevel() ? false : value;
                boostCanvasGroup.interactable = value;
            }
        }
    }

    /// <summary>
    /// Pause or continue the game
    /// </summary>
    /// <param name="isGamePaused">If set to <c>true</c> the game is paused.</param>
    public void PauseGame(bool isGamePaused)
    {
        if (isGamePaused == false)
        {
            GameplayController.Instance.gamePaused = false;
            settingButton.interactable = true;
        }
        else
        {
            GameplayController.Instance.gamePaused = true;
            settingButton.interactable = false;
        }
    }

    /// <summary>
    /// reset Level for Baby Witch
    /// </summary>
    public void RestartLevelForBabyWitch()
    {
        StudioSceneManager.LoadSceneAsync((int)SceneID.Game);
    }


    /// <summary>
    /// Restarts the game
    /// </summary>
    public void QuitAndRestartGameUsingLife()
    {
        ShowQuitDialog(RestartGameUsingLife);
    }

    /// <summary>
    /// quit and go to home
    /// </summary>
    public void QuitAndGoHome()
    {
        ShowQuitDialog(GoToHomeScene);
    }


    /// <summary>
    /// Spends one life and reloads the game scene; with zero lives the life shop opens instead and
    /// nothing is spent.
    /// </summary>
    public void RestartGameUsingLife()
    {
        if (ItemManager.Lifes > 0)
        {
            ItemManager.Instance.SpendLife(1);
            // Clears the level-up and second-attack flags so the restarted run does not inherit
            // them.
            LevelSelectController.UsingLevelUp = false;
            LevelSelectController.IsSecondWitchAttack = false;
            SELDAVEXLoading.Instance.ShowLevelLoadingEffect((int)SceneID.Game);
        }
        else
        {
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.LIFE_SHOP);
        }
    }

    /// <summary>
    /// Closes the win menu
    /// </summary>
    public void CloseWinMenu()
    {
        GoToHomeScene();
    }

    /// <summary>
    /// Nexts the level
    /// </summary>
    public void NextLevel()
    {
        // The play dialog is only queued here; the map screen shows it once its own setup and icon
        // move are done.
        if (GameplayController.HasInstance && GameplayController.Instance.canPlayNextLevel)
        {
            LevelSelectController.ShowPlayDialog(GlobalData.GetCurrentLevel() + 1);
        }
        // Home is always loaded, whether or not the next level's dialog was queued.
        GoToHomeScene();
    }

    /// <summary>
    /// Goto Home Scene
    /// </summary>
    public void GoToHomeScene()
    {
        BranchPairSetup.ResetAllValue();
        BoostManager.Instance.ClearSelectedBooster();
        // Level-Up lasts for the level it was bought in.
        LevelSelectController.UsingLevelUp = false;
        SELDAVEXLoading.Instance.ShowLevelLoadingEffect((int)SceneID.MainMenu);
    }

    void OnDestroy()
    {
        base.OnDestroy();
        
        if (StudioIosRecorder.HasInstance)
        {
            StudioIosRecorder.Instance.StopRec();
        }
    }

    void ShowQuitDialog(System.Action onQuit)
    {
        // With infinite life there is nothing to lose, so the quit action runs at once without
        // asking.
        if (ItemManager.Instance.HasInfiniteLife)
        {
            onQuit();
            return;
        }
        string yes = TextStrings.Get(Localization.rowIds.ID_YES);

        StudioDialog.Instance.ShowExitDialog(TextStrings.Get(Localization.rowIds.ID_LEVEL_QUIT_DESC),
            TextStrings.Get(Localization.rowIds.ID_LEVEL_QUIT_TITLE), yes,
            TextStrings.Get(Localization.rowIds.ID_NO), false, exitDialogSprite).Closed += (buttonText) =>
        {
            // The dialog reports the pressed button's text, so matching against the localized
            // "yes" string is the only confirm check.
            if (buttonText == yes)
            {
                onQuit();
            }
        };
    }


    /// <summary>
    /// Enables the score board.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableScoreBoard(bool enable)
    {
        scoreObj.SetActive(enable);
        birdCountObj.SetActive(enable);
    }

    public void SetHudCanvasLayer(string sortingLayerName = "Default", int sortingOrder = 25)
    {
        hudCanvas.sortingLayerName = sortingLayerName;
        hudCanvas.sortingOrder = sortingOrder;

        levelUpButton.sortingLayerName = sortingLayerName;
        // The level-up button always draws above the HUD: two orders higher at the default of 25,
        // otherwise one higher.
        levelUpButton.sortingOrder = sortingOrder + (sortingOrder == 25 ? 2 : 1);
    }


    /// <summary>
    /// Shows the bottom panel.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowBottomPanel(bool show, bool tween)
    {
        if (tween)
        {
            ShowPanel(show, ref bottomPanel, ref isBottomPanelActive);
        }
        else
        {
            bottomPanel.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Shows the top panel.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowTopPanel(bool show, bool tween)
    {
        if (tween)
        {
            ShowPanel(show, ref topPanel, ref isTopPanelActive);
        }
        else
        {
            topPanel.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Shows the continue menu.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowContinueMenu(bool show)
    {
        ContinueMenu.SetActive(show);
        // Score elements follow the bottom panel: both hide while the continue menu is up and
        // return when it closes.
        ManageHud(!show, true, !show);
    }

    /// <summary>
    /// Shows the lose menu.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowLoseMenu(bool show)
    {
        LoseMenu.SetActive(show);
        ManageHud(false, true, false);
    }

    /// <summary>
    /// Shows the win menu.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowWinMenu(bool show)
    {
        WinMenu.SetActive(show);
        ManageHud(false, false, true);
    }

    /// <summary>
    /// Manage the HUD Elements of this script which will auto show and hide this elements
    /// Also, show or hide top and bottom panel
    /// PauseMenu, ContinueMenu, WinMenu, LostMenu need to managed in other script
    /// </summary>
    /// <param name="showBottomPanel"></param>
    /// <param name="showTopPanel"></param>
    /// <param name="showScoreElements"></param>
    public void ManageHud(bool showBottomPanel, bool showTopPanel, bool showScoreElements)
    {
        ShowPanel(showBottomPanel, ref bottomPanel, ref isBottomPanelActive);
        ShowPanel(showTopPanel, ref topPanel, ref isTopPanelActive);
        scoreObj.SetActive(showScoreElements);
        birdCountObj.SetActive(showScoreElements);
    }

    /// <summary>
    /// when other menu like WinMenu , PauseMenu, ContinueMenu, LoseMenu is active
    /// </summary>
    public void ShowPanel(bool show, ref TweenMe panel, ref bool isActive)
    {
        if (show)
        {
            if (!isActive)
            {
                isActive = true;
                panel.Show();
            }
        }
        else if (isActive)
        {
            isActive = false;
            panel.Close();
        }
    }

    /// <summary>
    /// Disables the grid layout so the buttons stay where they are while the returned position is
    /// used.
    /// </summary>
    public Vector2 UnlockedBoosterPosition(BoostType boostType, Transform darkBGParent)
    {
        int boostButtonRectTransform = GetBoostButtonRectTransform(boostType);
       
        boosterBar.enabled = false;

        // Child index is offset by one, so the booster bar's first child is not a booster button.
        Transform pos = boosterBar.transform.GetChild(boostButtonRectTransform + 1).transform;

        Vector2 returnVector = new Vector2(pos.position.x, pos.position.y);

        return returnVector;
    }

    public int GetBoostButtonRectTransform(BoostType boostType)
    {
        // Order is Bomb 0, Magic 1, Fireball 2, Snake 3; any other type maps to 4.
        return boostType==BoostType.Bomb?0 : (boostType == BoostType.Magic?1: (boostType == BoostType.Fireball?2: (boostType == BoostType.Snake?3:4)));
    }

    public void SetLantern()
    {
        lanternImage.fillAmount = 0;
    }

    /// <summary>
    /// While adding, the fill tweens over 0.5 s toward burst count divided by AppConfig.burstCount,
    /// e.g. 6 of 12 gives 0.5.
    /// </summary>
    public void updateLantern()
    {
        if (adding)
        {
            float maxLight = AppConfig.burstCount;
            float fillAmount = GameplayController.Instance.brustBubbleCount / maxLight;
            float from = lanternImage.fillAmount;

            LeanTween.value(gameObject, (float val) =>
            {
                lanternImage.fillAmount = val;
            }, from, fillAmount, 0.5f).setUseEstimatedTime(true);

            // On reaching full, the effect plays at 0.5 s, when the fill snaps to 0, and stops at
            // 1 s; adding stays false until then, so calls in between are ignored.
            if (fillAmount >= 1 && adding)
            {
                adding = false;
                fillAmount = 0;

                LeanTween.delayedCall(0.5f, () =>
                {
                        lanternPFX.SetActive(true);
                    lanternImage.fillAmount = fillAmount;
                });
                LeanTween.delayedCall(1f, () =>
                {
                        lanternPFX.SetActive(false);
                    adding = true;
                });


            }
        }
    }
}
