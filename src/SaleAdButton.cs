/*
 * Map button that shows the largest in-app bonus sale, or hides itself behind a backup button.
 * OnEnable hides both, then Set chooses between them once the player's highest unlocked level
 * reaches the sale unlock level. SetContentActive applies that choice by swapping materials and
 * toggling the footer, sale label, layout and backup. A click logs the press to two analytics
 * services and opens the diamond shop popup.
 */
using System.Collections.Generic;
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class SaleAdButton : CancelAutoPlayButton
{
    /// <summary>
    /// Weight passed to getRandomWeightageBool when a sale exists; the sale content appears only
    /// when that roll succeeds.
    /// </summary>
    private const float SALE_WEIGHTAGE = 75;
    public StudioText sale;
    public GameObject content;
    public GameObject backupButton;
    [SerializeField]
    private Material unlockMaterial;
    [SerializeField]
    private Material lockMaterial;
    [SerializeField]
    private GameObject footer;

    #region GenericFuncs

    private void Set()
    {
        var sale = DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS);
        // A missing sale and a failed roll both fall back to the backup button. backupButton is
        // activated first, so SetContentActive(false) sees it active and also hides the content,
        // image and layout slot.
        if (sale != null && StudioRandom.getRandomWeightageBool(SALE_WEIGHTAGE)) {
                SetContentActive(true);
                this.sale.Set(((int)sale.sale) + "%");
            }
            else
            {
                backupButton.SetActive(true);
                SetContentActive(false);
            }
    }

    private void OnEnable()
    {
        base.OnEnable();
        backupButton.SetActive(false);
        // backupButton was just hidden, so this call only locks the materials, footer, button and
        // label; it skips the content and layout block.
        SetContentActive(false);
        if (StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= UnlockManager.SaleButtonUnlockLevel)
        {
            Set();
        }
    }

    private void OnDisable()
    {
        base.OnDisable();
    }

    private void SetContentActive(bool state)
    {
        bool isLocked = !state;
        var glow = new List<Image>(GetComponentsInChildren<Image>(true));
        glow.Add(this.GetComponent<Image>());
        glow.ForEach(x => {
            if (x != null) {
                x.material = isLocked ? lockMaterial : unlockMaterial;
            }
        });
        footer.SetActive(!isLocked);
        this.button.enabled = !isLocked;
        this.sale.gameObject.SetActive(state);
        if (state || backupButton.activeSelf)
        {
            content.SetActive(state);
            GetComponent<Image>().enabled = state;
            GetComponent<LayoutElement>().ignoreLayout = !state;
            backupButton.SetActive(!state);
        }
    }

    private void OnDestroy()
    {
        LeanTween.cancel(this.gameObject);
    }
    #endregion GenericFuncs

    protected override void OnClick()
    {
        base.OnClick();

        StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapSale", -1);
        StudioFirebaseAnalytics.SendButtonHit("Sale", "MapButton");

        StudioSingletonSafe<PopupCanvas>.Instance.Show(global::PopupCanvas.PopupType.DIAMOND_SHOP, "SaleButton");
    }
}
