/*
 * A boost selection button that shows whether its boost is locked, how many are owned and whether
 * a pre-level boost is switched on. It redraws through RefreshMe when enabled and whenever
 * BoostManager raises BoostChanged. A click either shows a one-time toast for a locked boost or
 * forwards the press to BoostDialogUI.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class BoostButton : StudioButtonInteractable
{
    public BoostType myBoost;
    public GameObject counterObj;
    public GameObject selectedObj;

    public StudioText counterText;
    [SerializeField] private GameObject unlockInfo = null;
    [SerializeField] private Material matLocked = null;
    [SerializeField] private Material matUnlocked = null;
    [SerializeField] private Image infiniteImg = null;
    
    private Image myImg;

    // Set Monobehavior boost to false if using a custom custom image to set boost image.
    public bool autoSetBoostSprite = true;


    public bool IsUnlocked {
        get {
            // In a bonus level, every gameplay boost counts as locked, whatever UnlockManager
            // says.
            if(GlobalData.IsBonusLevel() && Extensions.IsGameplayBoost(myBoost))   return false;
            return StudioSingleton<UnlockManager>.Instance.IsUnlocked(myBoost);
        }
    }

    private void Awake()
    {
        base.Awake();
        myImg = transform.GetComponent<Image>();
    }

    private void OnEnable() {
        base.OnEnable();
        // Removing before adding keeps a single subscription when the button is enabled again.
        BoostManager.BoostChanged -= RefreshMe;
        BoostManager.BoostChanged += RefreshMe;
        RefreshMe();
    }

    private void OnDisable() {
        base.OnDisable();
        // Unsubscribing stops a disabled button from redrawing on BoostChanged.
        BoostManager.BoostChanged -= RefreshMe;
    }

    /// <summary>
    /// Set after the first toast and not cleared here, so later clicks on a locked boost show
    /// nothing.
    /// </summary>
    private bool toastShown = false;
    public void ForceClick()
    {
        OnClick();
    }

    /// <summary>
    /// The lock is read from UnlockManager directly, not from IsUnlocked, so the bonus-level rule
    /// does not apply to clicks.
    /// </summary>
    protected override void OnClick() {
        base.OnClick();
        // Toast show "Play n more levels to unlock"
        if (!StudioSingleton<UnlockManager>.Instance.IsUnlocked(myBoost))
        {
            if (!toastShown && !StudioSingletonSafe<StudioToast>.Instance.IsVisible)
            {
                toastShown = true;
                StudioSingletonSafe<StudioToast>.Instance.ShowMog(TextStrings.Get(Google2u.Localization.rowIds.ID_PLAY_MORE), 1.5f);
            }
        }
        else
        {
            if (StudioSingletonSafe<BoostDialogUI>.HasInstance)
            {
                if (Extensions.IsGameplayBoost(myBoost))
                {
                    // Gameplay boosts are forwarded only when GameplayController allows a boost
                    // bubble to load.
                    if (StudioSingletonScene<GameplayController>.Instance.CanLoadBoostBubble())
                    {
                        StudioSingletonSafe<BoostDialogUI>.Instance.BoostButtonPressed(myBoost, transform);
                    }
                }
                else if (Extensions.IsPreLevelBoost(myBoost))
                {
                    // toggle on - off boost.
                    StudioSingletonSafe<BoostDialogUI>.Instance.BoostButtonPressed(myBoost, transform);
                    RefreshMe();
                }
            }
        }
    }

    private void RefreshMe()
    {
        // Unity's overloaded == is true for a destroyed component, so a handler still subscribed
        // after destruction returns here.
        if (this == null) return;
        
        SetLockedUnlocked();
        
        if (unlockInfo != null)
        {
            unlockInfo.SetActive(!IsUnlocked);
        }
        
        int boostCount = StudioSingleton<BoostManager>.Instance.GetBoostCount(myBoost);

        if (counterObj != null) {
            counterObj.SetActive(boostCount > 0 && IsUnlocked);
        }

        if (counterText != null) {
            // An unlocked gameplay boost whose unlock level equals the current level shows the
            // infinite icon instead of its count.
            if (infiniteImg != null && IsUnlocked && StudioSingleton<UnlockManager>.Instance.boostUnlockMap.ContainsKey(myBoost) && StudioSingleton<UnlockManager>.Instance.boostUnlockMap[myBoost] == GlobalData.GetCurrentLevel() && Extensions.IsGameplayBoost(myBoost))
            {
                counterText.gameObject.SetActive(false);
                infiniteImg.gameObject.SetActive(true);
                
                counterObj.SetActive(true);
            }
            else
            {
                counterText.Set(Studio.StudioStringLib.getNumberString(boostCount, true));
                counterText.gameObject.SetActive(IsUnlocked);
            }
        }

        if (selectedObj != null) {
            // Only pre-level boosts can show as selected.
            bool selected = (Extensions.IsPreLevelBoost(myBoost) && StudioSingleton<BoostManager>.Instance.IsPreLevelBoostActivated(myBoost));
            selectedObj.SetActive(selected && IsUnlocked);
            // This overrides the counter visibility set above: an unlocked, unselected boost with
            // a count of 0 shows counterObj here even though the earlier check hid it.
            counterObj.SetActive(!selected && IsUnlocked);
        }
    }

    /// <summary>
    /// When locked, it activates the first child, gives the parent Image matLocked, and hides the
    /// selected, count and infinite markers. When unlocked, it changes the visuals only if
    /// autoSetBoostSprite is true.
    /// </summary>
    void SetLockedUnlocked()
    {
        if (!IsUnlocked)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.parent.GetComponent<Image>().material = matLocked;
            if (selectedObj != null)
            {
                selectedObj.SetActive(false);
            }

            if (counterText != null)
            {
                counterText.gameObject.SetActive(false);
            }

            if (infiniteImg != null)
            {
                infiniteImg.gameObject.SetActive(false);
            }
        }
        else if (autoSetBoostSprite) // Unlocked 
        {
            myImg.enabled = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.parent.GetComponent<Image>().material = matUnlocked;
        }
    }


}
