/*
 * Cross-promotion button that stays hidden, with an optional backup button shown instead, until an
 * icon for a promoted app has downloaded. Start compares the highest unlocked level with a
 * threshold for the scene, asks AppInstallChecker for an app and downloads its least-viewed icon.
 * IconDownloaded then shows the button, records the view and requests the next icon and
 * interstitial. A click opens the app or a promo panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;
using UnityEngine.SceneManagement;
using Google2u;

public class AppPromoAdButton : CancelAutoPlayButton {
    public Image img;
    public Animation anim;
    public bool directAppStore = false; //set true in many games, false in non-games
    public StudioPivot pivot;
    public StudioText gameName;
    private PromoApp myApp = null;
    public GameObject backupButton;
    private string iconUrl;

    private void Awake () {
        base.Awake ();
        if (img == null) {
            img = GetComponent<Image> ();
        }
    }

    int GetMinCrossPromoteLevel () {
        // Only scene build index 5 uses 210; every other scene needs 9999.
        if (SceneManager.GetActiveScene ().buildIndex == 5) {
            return 210;
        }

        return 9999;
    }

    public void Start () {
        gameObject.SetActive (false);
        if (backupButton != null) {
            backupButton.SetActive (true);
        }

        if (StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked < GetMinCrossPromoteLevel ()) {
            return;
        }

        myApp = StudioSingleton<AppInstallChecker>.Instance.GetAppToPromote ();
        if (myApp != null) {
            DownloadPromoAppIcons (myApp);
        }
    }

    private void DownloadPromoAppIcons (PromoApp app) {
        myApp = app;
        if (gameName != null) {
            gameName.Set (GetRandomName (app.name));
        }
        iconUrl = StudioSingleton<AppInstallChecker>.Instance.GetLowestViewed (app.iconUrls);
        if (!string.IsNullOrEmpty (iconUrl)) {
            StudioSingleton<DownloadImage>.Instance.Download (iconUrl, IconDownloaded, false);
        }
    }

    /// <summary>
    /// The downloaded texture is destroyed at once, so this component holds nothing from these
    /// requests.
    /// </summary>
    private void CacheOnFile (Texture2D icon) {
        GameObject.Destroy (icon);
    }

    private void IconDownloaded (Texture2D icon) {
        if (icon != null && this != null) { //Launcher page can get destroyed.
            if (backupButton != null) {
                backupButton.SetActive (false);
            }
            gameObject.SetActive (true);
            img.sprite = StudioUILib.SpriteFromTexture2d (icon);
            if (anim != null) {
                anim.Play ();
            }
            if (!string.IsNullOrEmpty (iconUrl)) {
                StudioSingleton<AppInstallChecker>.Instance.Viewed (iconUrl);
            }

            // The shown icon was just marked viewed, so this call can return a different icon; the
            // interstitial list is requested the same way.
            string url = StudioSingleton<AppInstallChecker>.Instance.GetLowestViewed (myApp.iconUrls);
            if (!string.IsNullOrEmpty (url)) {
                StudioSingleton<DownloadImage>.Instance.DownloadValid (url, CacheOnFile, false);
            }

            url = StudioSingleton<AppInstallChecker>.Instance.GetLowestViewed (myApp.interstitialUrls);
            if (!string.IsNullOrEmpty (url)) {
                StudioSingleton<DownloadImage>.Instance.DownloadValid (url, CacheOnFile, false);
            }
        }
    }

    protected override void OnClick () {
        base.OnClick ();

        // The event label depends on the scene: build index 4 reports MapCrossPromo and any other
        // scene GameCrossPromo.
        StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit ("Button", "WelrinorCrossPromo", SceneManager.GetActiveScene ().buildIndex == 4 ? "MapCrossPromo" : "GameCrossPromo");
        if (myApp != null) {
            // Opening the app directly needs both directAppStore and a tracked max level of at
            // least 35; otherwise the CrossPromoUI panel opens at pivot.
            if (directAppStore && StudioSingleton<StudioGoogleAnalytics>.Instance.GetMaxLevel () >= 35) {
                StudioSingletonSafe<CrossPromoUI>.Instance.OpenApp (myApp);
            } else {
                StudioSingletonSafe<CrossPromoUI>.Instance.Show (myApp, false, pivot);
            }
        } else {
            StudioLog.Error ("Showing cross promotion icon for null advertisement");
            // With no app to promote, a click logs an error and shows a rewarded video instead.
            StudioSingleton<AdvManager>.Instance.ShowRewardedVideo ();
        }
    }

    /// <summary>
    /// Draws one random value: low values give the app's own name, values up to 0.9 the free-game
    /// string, and the rest the new-game string.
    /// </summary>
    public string GetRandomName (string gameName) {
        float rand = UnityEngine.Random.value;
        if (rand < 0.75f) { //75% chance of game name
            return gameName;
        } else if (rand > 0.75 && rand < 0.9f) { //15% chance of "Free Game!!!"
            return TextStrings.Get (Localization.rowIds.ID_FREE_GAME);
        } else {
            return TextStrings.Get (Localization.rowIds.ID_NEW_GAME);
        }
    }
}
