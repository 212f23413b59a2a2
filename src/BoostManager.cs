/*
 * Keeps the player's boost stock and the set of pre-level boosts selected for the next level.
 * Stock lives in boostPurchased, which Initialize loads as JSON from obscured prefs and Save
 * writes back. The stock methods call Check first, so a missing load triggers Initialize. The
 * dialog toggles boosts into preLevelBoosts, and LevelStarted awards them one by one through
 * BoostDialogUI before clearing the list. MarkPreLevelBoostUsed deducts them from stock, so it has
 * to run before that clear.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Studio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class BoostManager : StudioSingleton<BoostManager>
{    
    /// <summary>
    /// Prefs key under which the stock dictionary is stored as JSON.
    /// </summary>
    const string PP_KEY = "ppKeyBoostPurchased";
    /// <summary>
    /// Count per boost. After Initialize every enum value has an entry, so indexing in AddBoost and
    /// SpendBoost finds one.
    /// </summary>
    public Dictionary<BoostType, int> boostPurchased;
    /// <summary>
    /// Boosts selected for the next level. It stays free of duplicates while entries come in
    /// through TogglePreLevelBoost or AddFreeAwardedBoost.
    /// </summary>
    private List<BoostType> preLevelBoosts = new List<BoostType>();
 
    /// <summary>
    /// Blocks touch, waits spawnDelay and awards each selected boost in turn, pausing so effects
    /// don't overlap. Arrow and ThreeBubbles wait 1.5 seconds. PlusBalls waits for the controller
    /// to report completion, plus 0.5 seconds; Splash waits for its completion only. With nothing
    /// selected it skips straight to restoring touch.
    /// </summary>
    IEnumerator AwardPreLevelBoosters(float spawnDelay)
    {       
        // The boost this level unlocks; it is awarded with a toast, the others without one.
        BoostType levelBooster = StudioSingleton<UnlockManager>.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel());
        var index = 0;
 
        StudioSingletonScene<GameplayController>.Instance.IsGameTouchActive = false;
 
        if (preLevelBoosts.Count > 0)
        {
            // Sorting by enum value fixes the award order, whatever order the player selected in.
            preLevelBoosts.Sort();
            yield return new WaitForSeconds(spawnDelay);
 
 
            while (index < preLevelBoosts.Count)
            {
                var boost = preLevelBoosts[index];
                var isRareBoost = levelBooster == boost;
                StudioSingletonSafe<BoostDialogUI>.Instance.AwardBoost(boost,isRareBoost);               
 
                if (boost == BoostType.Arrow)
                {
                    yield return new WaitForSeconds(1.5f);
                }
                else if (boost == BoostType.PlusBalls)
                {
                    yield return new WaitUntil(StudioSingletonScene<GameplayController>.Instance.IsPlusBubblePowerComplete);
                    yield return new WaitForSeconds(.5f);
                }
                else if (boost == BoostType.ThreeBubbles)
                {
                    yield return new WaitForSeconds(1.5f);
                }
                else if(boost == BoostType.Splash)
                {
                    yield return new WaitUntil(StudioSingletonScene<GameplayController>.Instance.IsSplashPowerComplete);                    
                }
 
                index++;
            }
        }
 
        StudioSingletonScene<GameplayController>.Instance.IsGameTouchActive = true;
        BoostChanged();
 
        // Cleared last, so the same selection is not awarded again on a later LevelStarted.
        preLevelBoosts.Clear();
    }
 
    public void LevelStarted(float spawnDelay = .25f)
    {
        StartCoroutine(AwardPreLevelBoosters(spawnDelay));
    }
 
    /// <summary>
    /// A boost that is not pre-level logs an error and returns false.
    /// </summary>
    public bool IsPreLevelBoostActivated(BoostType boost)
    {
        if (!boost.IsPreLevelBoost())
        {
            StudioLog.Error("Asking me to activate boost : " + boost + " before level started..");
            return false;
        }
        
        return preLevelBoosts.Contains(boost);
    }
 
    /// <summary>
    /// Works for pre level boosts only
    /// Marks a new boost for activation or deactivation
    /// </summary>
    public void TogglePreLevelBoost(BoostType boost,bool addBack)
    {
        if (!boost.IsPreLevelBoost())
        {
            StudioLog.Error("Asking me to activate boost : " + boost + " before level started..");
            return;
        }
 
        // Selects the boost or deselects it. Stock is deducted later by MarkPreLevelBoostUsed, not
        // here.
        if(preLevelBoosts.Contains(boost))       
        {
            preLevelBoosts.Remove(boost);            
        }
        else
        {
            preLevelBoosts.Add(boost);
        }       
    }
 
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked without a null check. Subscribers add
    /// handlers to react to stock changes.
    /// </summary>
    public static System.Action BoostChanged = () => { };
 
    /// <summary>
    /// A missing key, or JSON that deserializes to null, falls back to an empty dictionary. Any
    /// boost type absent from the saved data starts with a count of 1.
    /// </summary>
    public void Initialize()
    {
        boostPurchased = null;
        if (ObscuredPrefs.HasKey(PP_KEY))
        {
            boostPurchased = StudioJsonConvert.DeserializeObject<Dictionary<BoostType, int>>(ObscuredPrefs.GetString(PP_KEY));
        }
        if (boostPurchased == null)
        {
            boostPurchased = new Dictionary<BoostType, int>();
        }
        foreach (BoostType boost in System.Enum.GetValues(typeof(BoostType)))
        {
            if (!boostPurchased.ContainsKey(boost))
            {
                boostPurchased.Add(boost, 1);
            }
        }
 
        BoostChanged();
    }
 
    /// <summary>
    /// Writes the whole stock dictionary as JSON after the base save.
    /// </summary>
    protected override void Save()
    {
        base.Save();
        ObscuredPrefs.SetString(PP_KEY, JsonConvert.SerializeObject(boostPurchased));
    }
 
    /// <summary>
    /// Lazy-load guard used by the stock methods.
    /// </summary>
    void Check()
    {
        if (boostPurchased == null)
        {
            Initialize();
        }   
    }
 
    /// <summary>
    /// Unscaled gem price from AppConfig; BoostDialogUI applies the config factor. An unknown boost
    /// logs an error and costs 0.
    /// </summary>
    public int GetOrigCost(BoostType myBoost)
    {
        Check();
        switch (myBoost)
        {
            case BoostType.Magic:
                return AppConfig.BoostCost.MAGIC;
            case BoostType.Bomb:
                return AppConfig.BoostCost.BOMB;
            case BoostType.Arrow:
                return AppConfig.BoostCost.ARROW;
            case BoostType.PeekUp:
                return AppConfig.BoostCost.PEEK;
            case BoostType.ThreeBubbles:
                return AppConfig.BoostCost.THREE_BUBBLE;
            case BoostType.DoubleScore:
                return AppConfig.BoostCost.DOUBLE_SCORE;
            case BoostType.Fireball:
                return AppConfig.BoostCost.FIREBALL;
            case BoostType.Snake:
                return AppConfig.BoostCost.SNAKE;
            case BoostType.PlusBalls:
                return AppConfig.BoostCost.PLUS_BALLS;
            case BoostType.Splash:
                return AppConfig.BoostCost.SPLASH;
            case BoostType.RowBomb:
                return AppConfig.BoostCost.ROWBOMB;
            default:
                StudioLog.Error("Asking cost for unknown boost: " + myBoost);
                return 0;
        }
    }
 
    public int GetBoostCount(BoostType myBoost)
    {
        Check();
 
        if (boostPurchased.ContainsKey(myBoost))
            return boostPurchased[myBoost];
        return 0;
    }
 
    /// <summary>
    /// Sends analytics with the reason and adds quantity to the stock. It can show a per-boost
    /// toast: RowBomb reuses the Bomb text, and PlusBalls also passes the ball count. It plays the
    /// reward sound unless playAudio is false, then fires BoostChanged.
    /// </summary>
    public void AddBoost(BoostType boost, int quantity = 1,bool showToast = false ,ReasonLabel reasonLabel = ReasonLabel.Unknown,bool playAudio = true)
    {
        Check();
        StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit("Boost", boost.ToString(), reasonLabel.ToString(), quantity);
        StudioFirebaseAnalytics.SendBoostAddedHit(boost, reasonLabel.ToString(), quantity);
        boostPurchased[boost] += quantity;
 
        if(showToast)
            switch (boost)
            {
                case BoostType.Bomb:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_BOMB, quantity));
                    break;
                case BoostType.Magic:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_MAGIC, quantity));
                    break;
                case BoostType.Arrow:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_ARROW, quantity));
                    break;
                case BoostType.PeekUp:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_PEEK, quantity));
                    break;
                case BoostType.ThreeBubbles:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_THREE_BUBBLE, quantity));
                    break;
                case BoostType.Fireball:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_FIREBALL, quantity));
                    break;
                case BoostType.Snake:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_SNAKE, quantity));
                    break;
                case BoostType.PlusBalls:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_PLUS_BALLS, quantity,AppConfig.PLUS_BALLS_BOOST_BALLS));
                    break;
                case BoostType.Splash:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SPLASH_ADDED, quantity));
                    break;
                case BoostType.RowBomb:
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_BOMB, quantity));
                    break;
            }
 
        if (playAudio)
        {
            StudioSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(BaseManager.GetInstance().sfxReward.boostAdded);
        }
 
        BoostChanged();
    }
 
    /// <summary>
    /// A zero price is logged and replaced by quantity times the unscaled cost, so 3 of a boost
    /// costing 40 becomes 120. Stock is added, with no toast, only when the gem spend succeeds.
    /// </summary>
    public bool BuyBoost(BoostType boost, int quantity, int price)
    {
        Check();
        if (price == 0)
        {
            StudioLog.Error("Price is zero");
            price = (quantity * GetOrigCost(boost));
        }
 
        if (StudioSingleton<ItemManager>.Instance.TrySpendGems(price,boost.ToString()+ ReasonLabel.BoostBuy.ToString()))
        {
            AddBoost(boost, quantity,false,ReasonLabel.Purchased);
            return true;
        }
        return false;
    }
 
    /// <summary>
    /// On the level where a boost unlocks, according to boostUnlockMap, using it is free: the
    /// method returns true without touching stock. Otherwise it takes one if any remain; at zero it
    /// returns false and changes nothing.
    /// </summary>
    public bool SpendBoost(BoostType boost,string reasonLabel = "Unknown")
    {
        Check();
        if (StudioSingleton<UnlockManager>.Instance.boostUnlockMap.ContainsKey(boost) && StudioSingleton<UnlockManager>.Instance.boostUnlockMap[boost] == GlobalData.GetCurrentLevel())
        {
            return true;
        }
        else if (boostPurchased[boost] > 0)
        {
            StudioLog.Info("Awarding boost: " + boost);
            boostPurchased[boost]--;
            StudioFirebaseAnalytics.SendBoostSpendHit(boost, GlobalData.GetCurrentLevel());
            BoostChanged();
            return true;
        }
        return false;
    }
    
 
    /// <summary>
    /// Spends one of each selected pre-level boost. A selected boost with zero stock makes
    /// SpendBoost return false, and that result is ignored here.
    /// </summary>
    public void MarkPreLevelBoostUsed()
    {
        if(preLevelBoosts.Count>0)
        {
            preLevelBoosts.ForEach(boostType => 
            {
                SpendBoost(boostType);                
            });
        }
    }
 
    /// <summary>
    /// Selects a boost without the pre-level check that TogglePreLevelBoost makes. Once selected,
    /// it is also spent by MarkPreLevelBoostUsed like any other selection.
    /// </summary>
    public void AddFreeAwardedBoost(BoostType freeBoostType)
    {
        if (preLevelBoosts.Contains(freeBoostType))
            return;       
 
        preLevelBoosts.Add(freeBoostType);
    }
 
    /// <summary>
    /// Drops the whole selection without spending anything.
    /// </summary>
    public void ClearSelectedBooster()
    {
        if (preLevelBoosts.Count <= 0)
            return;
 
        preLevelBoosts.Clear();
    }
}
