/*
 * Drives the boost purchase dialog and the awarding of boosts, both during play and at level
 * start. BoostButtonPressed is the entry point. It rejects a boost that doesn't fit the current
 * game state, toggles a pre-level boost the player already owns, or spends an owned gameplay boost
 * at once. Only when none of those applies does it open the dialog through Show. BuyBoostPressed
 * pays through BoostManager and spends the new boost right away if it can be used now. Gameplay
 * boosts reach the board through SpawnBoostBubble, either directly or after an icon tween that
 * ends in ChangeToBoostBubble. Pre-level boosts go through AwardBoost, which BoostManager calls.
 * The chosen boost and its spawn transform are kept in fields between these calls.
 */
using DG.Tweening;
using Studio;
using Constants = Studio.Constants;
using UnityEngine;
using UnityEngine.UI;
 
/// <summary>
/// Scene singleton. BoostManager reaches it through
/// StudioSingletonSafe&lt;BoostDialogUI&gt;.Instance when it awards pre-level boosts.
/// </summary>
public class BoostDialogUI : StudioSingletonSafe<BoostDialogUI>
{
    public PlaneTweener content;
    public StudioText titleText, descriptionText;
    /// <summary>
    /// Awake fills this from the children. A null value means Awake has not run yet, so the public
    /// entry points check it and call Awake themselves.
    /// </summary>
    BuyBoostItemUI[] buyBoostItems;
    public StudioAudioSource myAudio;
    /// <summary>
    /// Boost last passed to BoostButtonPressed, the only place that assigns it. BuyBoostPressed
    /// reads it later, so a purchase applies to the boost the player last tapped.
    /// </summary>
    BoostType myBoost;
    public Image icon;
    public GameObject imgPrefab;
    public TweenMe coins;
    /// <summary>
    /// Returns null when the scene has no GameplayController, so every caller must check for null.
    /// IsGameActive includes that check.
    /// </summary>
    GameplayController controller
    {
        get
        {
            if (StudioSingletonScene<GameplayController>.HasInstance)
                return StudioSingletonScene<GameplayController>.Instance;
            return null;
        }
    }
    /// <summary>
    /// Same null rule as controller, for the controller's shooting-arrow component. CanAwardBoost
    /// and AwardBoost use it without a null check, so they depend on a controller being present.
    /// </summary>
    ArrowController arrowController
    {
        get
        {
            if (StudioSingletonScene<GameplayController>.HasInstance)
                return StudioSingletonScene<GameplayController>.Instance._shootArrow;
            return null;
        }
    }
 
    /// <summary>
    /// Effect prefabs that SpawnPreLevelBoost instantiates and destroys shortly afterwards.
    /// </summary>
    public GameObject boostPower_Arrow;
    public GameObject boostPower_DoubleScore;
    public GameObject boostPower_ThreeBubble;
    [SerializeField]
    private GameObject boostPower_Splash;
    [SerializeField]
    private GameObject boostPower_PlusBalls;
 
    void Awake()
    {
        base.Awake();
        // Passing true includes inactive children, so buy rows inside the hidden panel are still
        // found.
        buyBoostItems = GetComponentsInChildren<BuyBoostItemUI>(true);
        // The panel starts hidden; Show opens it and ClosePressed hides it again.
        content.gameObject.SetActive(false);
        coins.gameObject.SetActive(false);
        // Read once here; GetCost multiplies every base price by this factor.
        configAdjustFactor = AppConfig.ConfigAdjustFactor;
    }
 
    float configAdjustFactor = 1f;
 
    /// <summary>
    /// Scales the BoostManager base price by the config factor and truncates toward zero. A base of
    /// 150 with a factor of 0.95 gives 142.5, which becomes 142.
    /// </summary>
    int GetCost(BoostType myBoost)
    {
        var boostCost = (int)(configAdjustFactor * StudioSingleton<BoostManager>.Instance.GetOrigCost(myBoost));
        return (boostCost);
    }
 
    /// <summary>
    /// Only a boost for which IsSpecific is true gets a dialog; any other value closes it instead.
    /// Each buy row receives the same icon and the same scaled unit cost.
    /// </summary>
    void Show()
    {   
        if (myBoost.IsSpecific())
        {
            titleText.Set(myBoost.GetName());
            descriptionText.Set(myBoost.GetDescription());
        }
        else
        {
            ClosePressed();
            return;
        }
       
        icon.sprite = StudioSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(myBoost);
        foreach (var item in buyBoostItems)
        {
            item.Set(StudioSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(myBoost), GetCost(myBoost));
        }
        content.Show();
        coins.gameObject.SetActive(true);
 
        // Touch stays off until the close callback in ClosePressed turns it back on, so taps don't
        // reach the board while the dialog is open.
        if (controller != null)
        {
            controller.IsGameTouchActive = false;
        }
    }
 
    /// <summary>
    /// World position where the flying icon starts in SpawnMoveToBubble. When null, the icon keeps
    /// the prefab's default position.
    /// </summary>
    Transform spawnPos;
 
    public Transform GetSpawnPosition()
    {
        return spawnPos;
    }
 
    /// <summary>
    /// Order matters. State checks come first, then an owned pre-level boost is toggled, then an
    /// owned gameplay boost is spent and spawned. For example, a gameplay boost with a count of 0,
    /// on a level that doesn't unlock it, passes CanAwardBoost; SpendBoost then returns false and
    /// control falls through to Show.
    /// </summary>
    public void BoostButtonPressed(BoostType boost,Transform spawnPos = null)
    {
        // Lets the method work even when it is called before this object's own Awake has run.
        if (buyBoostItems == null)
            Awake();
 
        myBoost = boost;
 
        // Stored before the checks below, so it is updated even when the call returns early.
        this.spawnPos = spawnPos;
 
        // A pre-level boost may be chosen only before play starts, and a gameplay boost only
        // during play.
        if (IsGameActive() && boost.IsPreLevelBoost())
        {
            StudioLog.Error("Game is active and buying pre level boost");
            return;
        }
 
        if(!IsGameActive() && boost.IsGameplayBoost())
        {
            StudioLog.Error("Game is not active and buying game level boost");
            return;
        }
 
        // A pre-level boost with stock is only selected or deselected for the next level start;
        // nothing is spent here. With zero stock it falls through to the purchase dialog.
        if (boost.IsPreLevelBoost()&& StudioSingleton<BoostManager>.Instance.boostPurchased[boost] > 0)
        {
            StudioLog.Info("Toggle pre level boost :" + myBoost);
            StudioSingleton<BoostManager>.Instance.TogglePreLevelBoost(myBoost, true);
            return;
        }
        else if(boost.IsGameplayBoost())
        {
            // A boost that would be wasted now, such as one whose ball is already loaded, shows a
            // toast with the reason and is neither spent nor offered for sale.
            if (!CanAwardBoost(myBoost))
            {
                StudioSingletonSafe<StudioToast>.Instance.Show(GetBlockingReason(myBoost), 2.5f);
                return;
            }
 
            if (StudioSingleton<BoostManager>.Instance.SpendBoost(myBoost))
            {
                StudioLog.Info("Awarding boost: " + myBoost);
                SpawnBoostBubble(myBoost);                
                return;
            }
        }
        
        // Reached when a boost has no stock to spend, or when a pre-level boost has none to
        // toggle.
        Show();        
    }
 
    /// <summary>
    /// Hides the coin display at once, then plays the panel's close animation. Touch is restored
    /// and the panel deactivated only in the completion callback.
    /// </summary>
    public void ClosePressed()
    {
        coins.CloseDisable();
 
        if (buyBoostItems == null)
            Awake();
 
        content.Close(() =>
        {
            if(controller!=null)
                controller.IsGameTouchActive = true;
            content.gameObject.SetActive(false);
        });
    }
 
    /// <summary>
    /// count and price come from the pressed buy row. A bought pre-level boost fails CanAwardBoost,
    /// because the game is not active, so it stays in stock. A gameplay boost that can be used now
    /// is spent and spawned at once. The dialog closes in either case.
    /// </summary>
    public void BuyBoostPressed(int count, int price)
    {
        if (buyBoostItems == null)
            Awake();
 
        if (StudioSingleton<BoostManager>.Instance.BuyBoost(myBoost, count, price))
        {
            if (CanAwardBoost(myBoost))
            {
                StudioSingleton<BoostManager>.Instance.SpendBoost(myBoost);
                SpawnBoostBubble(myBoost);                
                StudioFirebaseAnalytics.SendBoostPackPurchased(count);
            }
            ClosePressed();
        }
        else
        {
            // Reached when BuyBoost returns false, that is, when the gem spend fails. The shop
            // popup is tagged with the boost name.
            StudioSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Boost." + myBoost.ToString());
        }          
    }
 
    /// <summary>
    /// Maps a boost to the localized message shown when it can't be used. RowBomb reuses the Bomb
    /// message.
    /// </summary>
    string GetBlockingReason(BoostType boost)
    {
        switch (boost)
        {
            case BoostType.Magic:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_MAGIC_WASTE);
            case BoostType.Bomb:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_BOMB_WASTE);
            case BoostType.Arrow:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_ARROW_WASTE);
            case BoostType.PeekUp:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_PEEK_WASTE);
            case BoostType.Fireball:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_FIREBALL_WASTE);
            case BoostType.Snake:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_SNAKE_WASTE);
            case BoostType.PlusBalls:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_PLUS_BALLS_WASTE);
            case BoostType.ThreeBubbles:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_THREE_BALL_WASTE);
            case BoostType.DoubleScore:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_DOUBLE_SCORE_WASTE);
            case BoostType.Splash:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_SPLASH_WASTE);
            case BoostType.RowBomb:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_BOMB_WASTE);
        }
 
        // A boost not listed above gets an empty string, so its toast has no text.
        return string.Empty;
    }
 
    /// <summary>
    /// Returns false whenever the game is not active. Ball-type boosts are blocked while a ball
    /// with the same id as in ChangeToBoostBubble is loaded. The other listed boosts check their
    /// own state, and unlisted boosts are allowed.
    /// </summary>
    bool CanAwardBoost(BoostType boost)
    {
        if (!IsGameActive())
            return false;
        switch (boost)
        {
            case BoostType.Magic:
                return !controller.HasLoadedBoostBall(19);
            case BoostType.Bomb:
                return !controller.HasLoadedBoostBall(20);                
            case BoostType.Fireball:
                return !controller.HasLoadedBoostBall(23);
            case BoostType.Snake:
                return !controller.HasLoadedBoostBall(24);
            case BoostType.RowBomb:
                return !controller.HasLoadedBoostBall(21);
            case BoostType.Arrow:
                // Arrow is allowed only while the arrow can still grow, so a maxed arrow is never
                // charged.
                return arrowController.CanIncreaseLength();
            case BoostType.PeekUp:
                return !controller.isPeeking;
            case BoostType.ThreeBubbles:
                return controller.CanAwardBonusWaitingBubble();
            case BoostType.DoubleScore:
                return !controller.HasDoubleScore();
            case BoostType.PlusBalls:
                return !controller.HasPlusBalls();
            case BoostType.Splash:
                return !controller.HasSplash();
            default:
                return true;
        }                       
    }
 
    /// <summary>
    /// Instantiates the effect for one of the five pre-level boosts and schedules its destruction.
    /// Any other value logs an error and spawns nothing.
    /// </summary>
    public void SpawnPreLevelBoost(BoostType boost)
    {
        GameObject go = null;
        switch (boost)
        {
            case BoostType.Arrow:
                go = Instantiate(boostPower_Arrow);
                break;
            case BoostType.ThreeBubbles:
                go = Instantiate(boostPower_ThreeBubble);
                break;
            case BoostType.DoubleScore:
                go = Instantiate(boostPower_DoubleScore);
                break;
            case BoostType.PlusBalls:
                go = Instantiate(boostPower_PlusBalls);
                break;
            case BoostType.Splash:
                go = Instantiate(boostPower_Splash);
                break;
            default:
                StudioLog.Error("Awarding unknown boost: " + boost);
                break;
        }
 
        if (go != null)
        {
            // The 1.5-second lifetime matches the wait that BoostManager uses after Arrow and
            // ThreeBubbles.
            Destroy(go, 1.5f);
        }
    }
 
    /// <summary>
    /// Applies a pre-level boost at level start: effect, gameplay change and an optional toast.
    /// BoostManager passes showToast as true only for the boost this level unlocks.
    /// </summary>
    public void AwardBoost(BoostType boost,bool showToast = false)
    {        
        switch (boost)
        {            
            case BoostType.Arrow:
                SpawnPreLevelBoost(boost);
                StudioSingleton<LevelPlayMonitor>.Instance.BoostUsed(2);
                // Needs a live controller, because arrowController is null without one.
                arrowController.IncreaseArrowLength();
                if (showToast)
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_ARROW_INCREASED));
                break;
            case BoostType.ThreeBubbles:
                SpawnPreLevelBoost(boost);
                StudioSingleton<LevelPlayMonitor>.Instance.BoostUsed(4);
                controller.ActivateBonusWaitingBubbleBoost();
                if (showToast)
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_THREE_BUBBLE_AWARDED));
                break;
            case BoostType.DoubleScore:
                SpawnPreLevelBoost(boost);
                controller.ActivateDoubleScoreBoost();
                if (showToast)
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_DOUBLE_SCORE_DETAILS));
                break;
            case BoostType.PlusBalls:
                SpawnPreLevelBoost(boost);
                controller.ActivatePlusBallsBoost();
                if (showToast)
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_PLUS_BALLS_AWARDED,5));
                break;
            case BoostType.Splash:
                SpawnPreLevelBoost(boost);
                controller.ActivateSplashBoost();
                if (showToast)
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_SPLASH));
                break;                
            default:
                StudioLog.Error("Awarding unknown boost: " + boost);
                break;
        }
 
 
        // myAudio is optional; when it is unset, the sound is skipped.
        if(myAudio!=null)
            myAudio.Play(StudioSingletonSafe<BaseManager>.Instance.sfxBoosts.prelevelActivation);
 
        // Runs for every value, including an unknown boost that only logged an error above.
        StudioSingleton<StudioQuestManager>.Instance.BoostUsed(boost);
 
    }
 
    /// <summary>
    /// All five conditions must hold. The null check comes first, so the other members are never
    /// read from a null controller.
    /// </summary>
    private bool IsGameActive()
    {
        return controller != null
            && controller.gameStarted
            &&controller.allLoadingDone
            && !controller.gameEnded
            && controller.HasLoadedBubble() ;
    }
 
    /// <summary>
    /// When Constants.Levels.IsGame() is true, the controller loads the boost ball itself.
    /// Otherwise an icon flies to the loaded bubble, and ChangeToBoostBubble runs when it lands.
    /// </summary>
    void SpawnBoostBubble(BoostType boost)
    {
        if(Constants.Levels.IsGame())
        {
            StudioSingletonScene<GameplayController>.Instance.LoadBoostBubble(boost);
        }
        else
        {
            SpawnMoveToBubble(StudioSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(boost), delegate ()
            {
                ChangeToBoostBubble(boost);
            });
        }
        
    }
 
    /// <summary>
    /// Turns the loaded bubble into the boost's ball, or starts PeekUp, and reports the use to
    /// LevelPlayMonitor. It then plays the activation sound and notifies quests. An unknown boost
    /// logs an error but still gets the sound and the quest count.
    /// </summary>
    public void ChangeToBoostBubble(BoostType boost)
    {
        switch (boost)
        {
            case BoostType.Magic:
                StudioSingleton<LevelPlayMonitor>.Instance.BoostUsed(2);
                controller.ConvertToBoostBubble(19);
                break;
            case BoostType.Bomb:
                StudioSingleton<LevelPlayMonitor>.Instance.BoostUsed(3);
                controller.ConvertToBoostBubble(20);
                break;
            case BoostType.PeekUp:
                StudioSingleton<LevelPlayMonitor>.Instance.BoostUsed(0);
                controller.AwardPeekUp();
                break;
            case BoostType.Fireball:
                StudioSingleton<LevelPlayMonitor>.Instance.BoostUsed(4);
                controller.ConvertToBoostBubble(23);
                break;
            case BoostType.Snake:
                StudioSingleton<LevelPlayMonitor>.Instance.BoostUsed(4);
                controller.ConvertToBoostBubble(24);
                break;
            case BoostType.RowBomb:
                StudioSingleton<LevelPlayMonitor>.Instance.BoostUsed(5);
                controller.ConvertToBoostBubble(21);
                break;                
            default:
                StudioLog.Error("Awarding unknown boost: " + boost);
                break;
        }
 
        if (myAudio != null)
            myAudio.Play(StudioSingletonSafe<BaseManager>.Instance.sfxBoosts.boostActivate);
 
        StudioSingleton<StudioQuestManager>.Instance.BoostUsed(boost);
    }
 
    /// <summary>
    /// Creates an icon under this object, starting at spawnPos when one is set. It needs a
    /// controller, because the target position is read from it.
    /// </summary>
    void SpawnMoveToBubble(Sprite icon,System.Action onComplete)
    {
        var temp = Instantiate(imgPrefab);
        // Passing false keeps the prefab's local layout under the dialog rather than its world
        // position.
        temp.transform.SetParent(transform, false);
        temp.GetComponent<Image>().sprite = icon;
        if (spawnPos != null)
            temp.transform.position = spawnPos.position;
        temp.SetActive(true);
        // Moves the icon over 0.5 seconds. On arrival it applies the boost, unpauses the game,
        // then destroys the icon, so the callback must not touch the icon.
        LeanTween.move(temp, controller.GetLoadedBubblePos(), 0.5f).setEase(LeanTweenType.easeInOutExpo).setOnComplete(()=> 
        {
            onComplete();
            StudioSingletonScene<GameplayController>.Instance.gamePaused = false;
            Destroy(temp);
        });
    }
}
