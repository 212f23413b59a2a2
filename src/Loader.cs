/*
 * Boots the game. Awake sets input and logging, then initialises the core singletons. Start kicks
 * off a coroutine that loads scenes 1, 2 and 3 in order behind a loading screen. It runs
 * LoadData's service initialisation after scene 1, then LoginManager after scene 2. When the home
 * scene is ready, it reveals HomeCanvas and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Studio;

public class Loader : MonoBehaviour
{
    public StudioLog.LoggingLevel logging;
    public bool fresh;

    /// <summary>
    /// ERROR maps to Error and WARNING maps to Warning; every other level maps to Log. That type
    /// then gets script-only stack traces.
    /// </summary>
    LogType GetUnityLogType()
    {
        if (logging == StudioLog.LoggingLevel.ERROR)
        {
            return LogType.Error;
        }
        else if (logging == StudioLog.LoggingLevel.WARNING)
        {
            return LogType.Warning;
        }
        return LogType.Log;
    }

    void Awake()
    {
        Input.multiTouchEnabled = false;
        // Keeps the loader alive through the scene loads below, so its coroutine can finish.
        DontDestroyOnLoad(gameObject);
        Application.SetStackTraceLogType(GetUnityLogType(), StackTraceLogType.Script);
        StudioLog.SetLoggingLevel(logging);
        UnbiasedTime.Instance.Initialize();
        StudioUpdateManager.Instance.Initialize();
        LocalAnalytics.Instance.Initialize();
        StudioSetting.Instance.Initialize();
        StudioTween.Instance.Initialize();
        StudioEventManager.Instance.Initialize();
        StudioIdentifiers.Instance.Initialize();
        StudioGoogleAnalytics.Instance.Initialize();
        PlayGiftManager.Instance.Initialize();
        FacebookManager.Instance.Initialize();
        StudioUILib.GetMyLerpResolution();
    }
    public bool IsNewInstallation
    {
        get
        {
            return LocalAnalytics.Instance.IsNewFreshUser();
        }
    }
    /// <summary>
    /// When true, the extra one-second wait before the home scene always applies; otherwise it
    /// applies only to a new user.
    /// </summary>
    public bool forceAddDelay = true;
    void Start()
    {
        Application.targetFrameRate = 60;
        LevelsConfigDownloader.Instance.Initialize();
        GlobalData.LoadLevelData();
        StartCoroutine(StartGameCoroutine());
    }

    /// <summary>
    /// Initialises the remaining managers in a fixed sequence. It is called only after scene 1 has
    /// finished loading.
    /// </summary>
    void LoadData()
    {
        Studio.Studios.SELDAVEX.Instance.Initialize("",logging == StudioLog.LoggingLevel.DEBUG);
        WebCacher.Instance.Initialize();
        InMemoryMap.Instance.Initialize();
        DownloadImage.Instance.Initialize();
        TwitterManager.Instance.Initialize();
        Studio.Studios.API.StudioAPI.Instance.Initialize();
        GameServiceManager.Instance.Initialize();
        ScoreManager.Instance.Initialize();
        AppInfoReader.Instance.Initialize();
        LocalNotifications.Instance.Initialize();
        BillingManager.Instance.Initialize();
        ItemManager.Instance.Initialize();
        UnlockManager.Instance.Initialize();
        BoostManager.Instance.Initialize();
        SaleManager.Instance.Initialize();
        BubbleThemeManager.Instance.Initialize();
        StudioSocialRewarder.Instance.Initialize();
        StudioQuestManager.Instance.Initialize();
        StudioMapAchievementManager.Instance.Initialize();
        AppInstallChecker.Instance.Initialize();
        SA.Common.Pattern.Singleton<ImmersiveMode>.Instance.EnableImmersiveMode();
        StudioPushManager.Instance.Initialize();
        LevelUpMonitor.Instance.Initialize();
        StudioIosRecorder.Instance.Initialize();
        GiftSharingManager.Instance.Initialize();
        AdvManager.Instance.Initialize();
        StudioLoginReporter.Instance.Initialize();
        ViewPortRectManager.Instance.Initialize();
        GameGiftConfigDownloader.Instance.Initialize();
        BonusLevelManager.Instance.Initialize();

        StudioLog.Dbg("New File Downloaded... " + this);
    }
    IEnumerator StartGameCoroutine()
    {
        SELDAVEXLoading.Instance.Show();
        var loader = StudioSceneManager.LoadSceneAsync(1);
        yield return new WaitUntil(() => loader.isDone);

        LoadData();

        var gameLoader = StudioSceneManager.LoadSceneAsync(2);
        yield return new WaitUntil(() => gameLoader.isDone);

        LoginManager.Instance.Initialize();
        yield return new WaitForSeconds(1);
        // Adds a second pause on top of the one above, for a total of two seconds, before loading
        // the home scene.
        if(forceAddDelay || LocalAnalytics.Instance.IsNewFreshUser())
        {
            yield return new WaitForSeconds(1f);
        }
        var homeLoader = StudioSceneManager.LoadSceneAsync(3);
        yield return new WaitUntil(() => homeLoader.isDone);
        // The home canvas is hidden while the loading screen fades, then shown after the
        // half-second wait. The loader destroys itself a frame later, because its work is done.
        HomeCanvas home = FindObjectOfType<HomeCanvas>();
        home.gameObject.SetActive(false);
        yield return new WaitForSeconds(.5f);
        SELDAVEXLoading.Instance.Hide();
        home.gameObject.SetActive(true);
        yield return null;
        Destroy(gameObject);
    }
}
