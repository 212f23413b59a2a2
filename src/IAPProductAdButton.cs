/*
 * Shows an in-app product as a map button. On enable it decides whether the product is locked. It
 * swaps the materials on itself and its child images, shows or hides the footer and the button,
 * and calls Set after a 0.2 s delay when unlocked. Set picks the product, plays the spawner effect
 * when the product shown under this object's name changes, and fills in the icon and label. For
 * "ChristmasPack" it can start a per-second countdown that hides the button once the sale ends. A
 * click sends analytics and opens the purchase dialog for productToShow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Studio;
using UnityEngine.UI;

public class IAPProductAdButton : CancelAutoPlayButton
{
    public string productToShow;
    public Image img;
    public PrefabSpawner spawner;
    public StudioText remainingTime;

    [SerializeField]
    private Material unlockMaterial;

    [SerializeField]
    private Material lockMaterial;

    [SerializeField]
    GameObject footer;

    void Awake() {
        base.Awake();
        if (img == null) {
            img = GetComponent<Image>();
        }
        if (spawner == null) {
            spawner = GetComponentInChildren<PrefabSpawner>();
        }
        // This is assigned after base.Awake, so it overrides any value the base class put in the
        // inherited time field.
        time = 3;
    }

    void OnEnable() {
        base.OnEnable();
        // AppConfig.TEST forces the unlocked state; otherwise the button stays locked while
        // MaxLevelUnlocked is below InAppProductUnlockLevel (e.g. 5 < 10 means locked).
        bool isLocked = !AppConfig.TEST && Studio.StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked < UnlockManager.InAppProductUnlockLevel;
         
        // Passing true includes inactive children; the null check in the loop covers GetComponent
        // returning null when this object has no Image.
        var imgs = new List<Image>(GetComponentsInChildren<Image>(true));
        imgs.Add(GetComponent<Image>());
        imgs.ForEach(x =>
        {
            if (x != null)
            {   
                x.material = isLocked ? lockMaterial : unlockMaterial;
            }
        });

        footer.SetActive(!isLocked);
        button.enabled = !isLocked;

        if (!isLocked)
        {
            // The delayed call is tied to gameObject, so LeanTween.cancel in OnDestroy drops it if
            // the object is destroyed within the 0.2 s.
            LeanTween.delayedCall(gameObject, 0.2f, () =>
            {   
                Set();
            });
        }
    }

    void OnDisable() {
        base.OnDisable();
    }

    void OnDestroy() {
        LeanTween.cancel(gameObject);
    }

    void Set() {
        if (string.IsNullOrEmpty(productToShow)) {
            productToShow = Studio.StudioSingleton<BuyDialog>.Instance.GetProbableProductSku();
        }

        // InMemoryMap remembers the last product shown under this object's name, so re-enabling
        // with the same product does not spawn again. On the first show the stored value is null,
        // so the spawner fires.
        if (Studio.StudioSingleton<InMemoryMap>.Instance.Get<string>(gameObject.name) != productToShow) {
            if (spawner != null) {
                spawner.Spawn();
            }

            Studio.StudioSingleton<InMemoryMap>.Instance.Set(gameObject.name, productToShow);
        }

        // sprite
        if (img != null) {
            img.sprite = Studio.StudioSingleton<BuyDialog>.Instance.GetItemIcon(productToShow);
        }

        // remainingTime
        if (remainingTime != null) {
            string timeRemaining = Studio.StudioSingleton<SeasonalPackManager>.Instance.GetSaleTimeRemaining(Studio.StudioSingleton<Studio.BillingManager>.Instance.GetPack(productToShow));
            // With no sale time available, the label shows one of five localized words picked at
            // random each time Set runs.
            if (string.IsNullOrEmpty(timeRemaining)) {
                timeRemaining = TextStrings.Get(Studio.StudioRandom.pickRandom(Google2u.Localization.rowIds.ID_GOLD, Google2u.Localization.rowIds.ID_GIFT, Google2u.Localization.rowIds.ID_BUY, Google2u.Localization.rowIds.ID_SALE, Google2u.Localization.rowIds.ID_TRY_ME));
            }
            remainingTime.Set(timeRemaining);

            if (productToShow == "ChristmasPack")
            {
                // The countdown runs only in the last days before the sale ends (Days < 4), and
                // only while the object is active in the hierarchy, because StartCoroutine needs
                // an active object.
                if (Studio.StudioSingleton<SeasonalPackManager>.Instance.GetChristmasSaleTimeRemaining().Days < 4 && gameObject.activeInHierarchy)
                    StartCoroutine(UpdateTime());
            }
        }
    }

    /// <summary>
    /// Refreshes the label once per second until the remaining-time string comes back empty, then
    /// hides the label's parent and this button.
    /// </summary>
    IEnumerator UpdateTime()
    {
        string pendingTime = Studio.StudioSingleton<SeasonalPackManager>.Instance.GetSaleTimeRemaining(Studio.StudioSingleton<Studio.BillingManager>.Instance.GetPack(productToShow));
        while (!string.IsNullOrEmpty(pendingTime))
        {
            remainingTime.Set(pendingTime);
            yield return new WaitForSeconds(1);
            pendingTime = Studio.StudioSingleton<SeasonalPackManager>.Instance.GetSaleTimeRemaining(Studio.StudioSingleton<Studio.BillingManager>.Instance.GetPack(productToShow));
        }
        remainingTime.transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
        base.OnClick();

        Studio.StudioSingleton<Studio.StudioGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapInAppProduct");
        StudioFirebaseAnalytics.SendButtonHit("InAppProduct", "MapButton");

        if (string.IsNullOrEmpty(productToShow)) {
            StudioLog.Error(gameObject.name + " Clicking when product id is empty..");

            // This fallback is stored in the field, so later clicks and Set calls keep using it.
            productToShow = "CoinsExtraLarge";
        }

        Studio.StudioSingleton<BuyDialog>.Instance.BuyItem(productToShow, null, null, false, "InAppButton", Studio.StudioPivot.None, false);
    }
}
