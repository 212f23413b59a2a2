/*
 * Runs the map button that opens the spin wheel panel. The button is greyed out until the player
 * reaches the unlock level, and its background spins while spins are available. On enable it picks
 * the locked or unlocked material for its own and its child Images, grants the daily free spin if
 * that timer is ready, and subscribes Check to ItemManager.SpinsChanged until it is disabled. The
 * first click loads the SpinWheelUI prefab from Resources under parent and shows it after a short
 * delay; later clicks reuse the cached panel.
 */
using BubbleShootAndRescue.LobbySceneController;
using CodeStage.AntiCheat.ObscuredTypes;
using Google2u;
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelButton : CancelAutoPlayButton
{
    public GiftUI               giftUI;
    public Transform            parent;

    [SerializeField] private    RotatingBackground          rotatingAnim;
    [SerializeField] private    Material                    unlockMaterial;
    [SerializeField] private    Material                    lockMaterial;

                     private    SpinWheelUI                 spinWheelUI;
                     private    string                      resourceName        = "SpinWheelUI";

    void OnEnable()
    {
        base.OnEnable();
        // Locked while the highest unlocked level is below SpinWheelUnlockLevel; with
        // AppConfig.TEST set the button is never locked.
        bool isLocked = (!AppConfig.TEST &&
                        StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked < UnlockManager.SpinWheelUnlockLevel);

        // Passing true includes inactive children, so hidden images get the material too and look
        // right once shown.
        var list = new System.Collections.Generic.List<Image>(GetComponentsInChildren<Image>(true));

        list.Add(GetComponent<Image>());

        list.ForEach(x => {
            // The null check covers GetComponent returning null when the root has no Image of its
            // own.
            if (x != null) {
                x.material = isLocked ? lockMaterial : unlockMaterial;
            }
        });
            
        // The background only spins when the button is usable and at least one spin is held.
        rotatingAnim.enabled = !isLocked && ItemManager.Spins > 0;
        button.enabled       = !isLocked;

        // A locked button returns before subscribing, so it never reacts to SpinsChanged; the
        // removal in OnDisable is then a no-op.
        if (isLocked)
        {
            return;
        }
        
        CheckAddSpin();
        // Removing before adding keeps one subscription even if OnEnable runs twice without an
        // OnDisable between.
        ItemManager.SpinsChanged -= Check;
        ItemManager.SpinsChanged += Check;
        
        Check();
    }
    
    void OnDisable()
    {
        base.OnDisable();
        ItemManager.SpinsChanged -= Check;
    }
    
    /// <summary>
    /// Grants the daily free spin here too, so the button shows it without the wheel panel ever
    /// being opened; like the panel's, it resets the purchase price ladder.
    /// </summary>
    private void CheckAddSpin()
    {
        if (StudioSingleton<StudioEventManager>.Instance.IsReady(SpinWheelUI.MY_EVENT_KEY, true))
        {
            StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(SpinWheelUI.MY_EVENT_KEY, SpinWheelUI.MY_EVENT_HOURS);
            ObscuredPrefs.SetInt(SpinWheelUI.BUY_INDEX_KEY, 0);
            StudioSingleton<ItemManager>.Instance.AddSpin(1, true);
        }
    }
    
    private void Check()
    {
        rotatingAnim.enabled = ItemManager.Spins > 0;    
        // Resetting the angle stops an idle button from being left tilted mid-rotation.
        if (!rotatingAnim.enabled) { rotatingAnim.transform.localEulerAngles = Vector3.zero; }
    }

    protected override void OnClick()
    {
        float delay = 0.0f;
        base.OnClick();
            
        StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapSpinWheel");
        StudioFirebaseAnalytics.SendButtonHit("SpinWheel", "MapButton");

        // The panel is created once and cached; later clicks skip loading.
        if (spinWheelUI == null)
        {
            GameObject go = Instantiate(Resources.Load(resourceName)) as GameObject;
            go.name       = resourceName;
            go.transform.SetParent(parent, false);
            // The panel is instantiated inactive; showing it is left to SpinWheelUI.Show in the
            // delayed call below.
            go.SetActive(false);
            spinWheelUI = go.GetComponent<SpinWheelUI>();
            // Only a freshly created panel waits 0.25 s before Show; a cached one goes through the
            // same delayed call with zero delay.
            delay       = 0.25f;
        }

        LeanTween.delayedCall(gameObject, delay, () => {
            spinWheelUI.Show();
        });
    }
}
