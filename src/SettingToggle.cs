/*
 * Drives the settings panel. OnEnable copies saved music, sound, recording and notification
 * settings into the toggles and pauses a running game. Show picks the buttons that suit the
 * current scene and animates the panel in. The Set methods write toggle changes back to
 * userSetting. Awake caches the PlaneTweener and RectTransform that Show and Close use, so Awake
 * must run first.
 */
using UnityEngine;
using Studio;
using Constants = Studio.Constants;

public class SettingToggle : MonoBehaviour {
    public CustomToggle MusicToggle;
    public CustomToggle SoundToggle;
    public CustomToggle RecordingToggle;
    public CustomToggle NotificationToggle;
    public CustomToggle musicInGameToggle;
    public CustomToggle soundInGameToggle;
    public GameObject LanguageButton;
    public GameObject ExitButton;
    public GameObject ContactUs;
    public GameObject RateButton;
    public GameObject GameRestartButton;
    public GameObject helpButton;
    public GameObject soundToggleInGame;
    public GameObject soundToggleOld;
    public GameObject watchIntro;
    public AppPromoAdButton CrossPromo;

    [SerializeField]
    private GameObject notificationToggleObj;
    [SerializeField]
    private DisableTouchScroller disableTouchScroller;
    [SerializeField]
    private StopTime stopTime;

    [SerializeField]
    private GameObject levelNumber;
    [SerializeField]
    private global::StudioText levelTxt;
    #region ObjsEnable
    void Awake() {
        content = GetComponent<PlaneTweener>();
        myRect = GetComponent<RectTransform>();
    }

    void OnEnable() {
        if (StudioSingleton<StudioSetting>.HasInstance) {

            // The menu toggles and the in-game toggles for music and sound mirror the same musicOn
            // and soundOn values.
            MusicToggle.SetToggle(StudioSingleton<StudioSetting>.Instance.userSetting.musicOn, false);
            SoundToggle.SetToggle(StudioSingleton<StudioSetting>.Instance.userSetting.soundOn, false);
                musicInGameToggle.SetToggle(StudioSingleton<StudioSetting>.Instance.userSetting.musicOn, false);
            soundInGameToggle.SetToggle(StudioSingleton<StudioSetting>.Instance.userSetting.soundOn, false);

            // The recording and notification toggles are optional and skipped when unassigned.
            if (RecordingToggle != null) {
                RecordingToggle.SetToggle(StudioSingleton<StudioSetting>.Instance.userSetting.recordingOn, false);
            }
            if (NotificationToggle != null) {
                NotificationToggle.SetToggle(StudioSingleton<StudioSetting>.Instance.userSetting.notificationOn, false);
            }
        }
        // Pauses only when a gameplay controller exists and is not already paused, and a
        // GameSceneController exists to pause; SettingCloseButton unpauses on close.
        if (StudioSingletonScene<GameplayController>.HasInstance && !StudioSingletonScene<GameplayController>.Instance.gamePaused && StudioSingletonScene<GameSceneController>.HasInstance) {
            StudioSingletonScene<GameSceneController>.Instance.PauseGame(true);
        }
    }

    public void Show(StudioPivot pivot) {
        // Language and rate appear only in the menu, contact in the menu or map, exit in the map
        // or game, and help in the map or menu.
        LanguageButton.SetActive(Constants.Levels.IsMenu());
        RateButton.SetActive(Constants.Levels.IsMenu());
        ContactUs.SetActive(Constants.Levels.IsMenu() || Constants.Levels.IsMap());

        ExitButton.SetActive(Constants.Levels.IsMap() || Constants.Levels.IsGame());
        helpButton.SetActive(Constants.Levels.IsMap() || Constants.Levels.IsMenu());
        // CrossPromo.Start is called again only while the promo is active and enabled.
        if (CrossPromo.isActiveAndEnabled) {
            CrossPromo.Start();
        }
        myRect.pivot = pivot.ToVector2();
        content.Show();
        // The notification toggle row is hidden on every Show, whatever the saved setting.
        notificationToggleObj.SetActive(false);
        // The DisableTouchScroller component is enabled only on the map.
        disableTouchScroller.enabled = Constants.Levels.IsMap();
        // The level number appears in game scenes except bonus levels; its text is set from
        // GetCurrentLevel in either case.
        levelNumber.SetActive(Constants.Levels.IsGame() && !GlobalData.IsBonusLevel());
        levelTxt.Set(GlobalData.GetCurrentLevel() + "");
    }

    public void Close() {
        content.CloseDisable();
    }
    #endregion ObjsEnable

    #region ObjToggle
    public void SetMusicEnable(bool enable) {
        // Writes the setting, then tells the background music manager when one exists, so playback
        // follows at once.
        StudioSingleton<StudioSetting>.Instance.userSetting.musicOn = enable;
        if (StudioSingletonSafe<BgMusicManager>.HasInstance) {
            StudioSingletonSafe<BgMusicManager>.Instance.MusicSettingChanged(enable);
        }
    }

    public void SetSoundEnable(bool enable) {
        StudioSingleton<StudioSetting>.Instance.userSetting.soundOn = enable;
    }

    public void SetNotificationEnable(bool enable) {
        // Notifications are reinitialized after the flag changes, when LocalNotifications exists.
        StudioSingleton<StudioSetting>.Instance.userSetting.notificationOn = enable;
        if (StudioSingleton<LocalNotifications>.HasInstance) {
            StudioSingleton<LocalNotifications>.Instance.Initialize();
        }
    }

    public void SetRecordingEnable(bool enable) {
        StudioSingleton<StudioSetting>.Instance.userSetting.recordingOn = enable;
    }
    #endregion ObjToggle

    #region PRIVATE_VARIABLES
    PlaneTweener content;
    RectTransform myRect;
    #endregion PRIVATE_VARIABLES
}
