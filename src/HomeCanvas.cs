/*
 * Runs the home screen. On Start it plays menu music and hooks login, user-data and admin-gift
 * events, removing each handler before adding it so none is registered twice. It then shows or
 * hides the Facebook buttons, offers any admin gift, requests the menu ad, enables immersive mode
 * and sets a tip. OnDestroy unhooks the same events. Play sends a player still at level 1 who
 * counts as new straight into level 1, and everyone else to the map.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;

public class HomeCanvas : MonoBehaviour
{
    [SerializeField]
    GameObject FbLoginButton;
    [SerializeField]
    GameObject fBInfoButton;

    [SerializeField]
    StudioText tipText;

    public CanvasGroup loginMenu;

    void Start()
    {
        StudioSingletonSafe<BgMusicManager>.Instance.PlayMenuClip();

        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;
        SPFacebook.OnUserDataRequestCompleteAction -= CheckFb;
        SPFacebook.OnUserDataRequestCompleteAction += CheckFb;
        AdminGiftChecker.Checked -= OfferAdminGift;
        AdminGiftChecker.Checked += OfferAdminGift;

        Check();
        OfferAdminGift();

        StudioSingleton<AdvLocationManager>.Instance.ShowAd(AdLocation.MENU_SCREEN, 0f);

        SA.Common.Pattern.Singleton<ImmersiveMode>.Instance.EnableImmersiveMode();

        SetTip();
    }

    void SetTip()
    {
        tipText.Set(Communicator.GetTipText());
    }

    void OnDestroy()
    {
        FacebookManager.OnLogin -= Check;
        SPFacebook.OnUserDataRequestCompleteAction -= CheckFb;
        AdminGiftChecker.Checked -= OfferAdminGift;
    }

    /// <summary>
    /// A gift the admin left for this player is offered on the home screen once its config has made
    /// the checker, and once a visit: a later check while its dialog is open opens no second one.
    /// </summary>
    void OfferAdminGift()
    {
        // Once AwardGiftIfAny reports a gift, the handler leaves the event, so later checks during
        // this visit offer nothing more.
        if (AdminGiftChecker.HasInstance && AdminGiftChecker.Instance.AwardGiftIfAny())
        {
            AdminGiftChecker.Checked -= OfferAdminGift;
        }
    }

    void CheckFb(FB_Result obj)
    {
        Check();
    }

    public void FbLogin()
    {
        StudioSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(StudioSingletonSafe<BaseManager>.Instance.sfxUI.button, 0.3f);
        Check();
        StudioSingleton<FacebookManager>.Instance.Login();
    }

    public void Play()
    {
        StudioSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(StudioSingletonSafe<BaseManager>.Instance.sfxUI.button, 0.3f);

        BranchPairSetup.ResetAllValue();
        // The menu stays non-interactable from here on; nothing in this class turns it back on.
        loginMenu.interactable = false;

        // Only a player whose highest unlocked level is 1 and whom IsNewFreshUser(300) accepts
        // skips the map. The last visited and current level are both set to 1 before loading.
        if (UnlockManager.Instance.MaxLevelUnlocked == 1 && StudioSingleton<LocalAnalytics>.Instance.IsNewFreshUser(300))
        {
            LevelSelectController.LastVisit = 1;
            GlobalData.SetCurrentLevel(1);
            SELDAVEXLoading.Instance.ShowLevelLoadingEffect((int)Loading.Loading.AfterLoadDestination.INAPP_LVL);
        }
        else
        {
            SELDAVEXLoading.Instance.ShowLevelLoadingEffect((int)Loading.Loading.AfterLoadDestination.MAP_SCREEN);
        }
    }

    public void ShowFbConnectInfo()
    {
        FBConnectUI.Instance.Show();
    }

    private void Check()
    {
        // Guards calls that reach a destroyed object, in which case the buttons are not touched.
        if (this == null)
        {
            return;
        }

        // Both Facebook buttons show only while there is no valid login.
        FbLoginButton.SetActive(!FacebookManager.Instance.IsValidLogin);
        fBInfoButton.SetActive(!FacebookManager.Instance.IsValidLogin);
    }
}
