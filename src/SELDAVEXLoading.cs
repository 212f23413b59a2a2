/*
 * Runs a snowflake transition around scene loads. ShowLevelLoadingEffect blocks input, stores the
 * target build index and plays the in animation. When that animation reports index 0, the scene is
 * loaded asynchronously. OnSceneLoaded then starts a coroutine that waits a per-scene delay, and
 * for the map scene waits for its worlds, before playing the out animation. The out animation's
 * end event unblocks input and clears the state.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

using Studio;

using DG.Tweening;

public class SELDAVEXLoading : StudioSingletonSafe<SELDAVEXLoading>
{
    public const float SNOWFLAKES_START_TIME = 0.42f;
    public const float SNOWFLAKES_EXIT_TIME = 0.9f;
    public const float LOADING_DELAY_MAP = 0f;
    public const float LOADING_DELAY_GAME = 0.0f;
    public const float LOADING_DELAY_MENU = 0.2f;

    public GameObject content;

    [SerializeField]
    private Animator animCtrl;

    [SerializeField]
    private AnimationEventListener animEventList;

    [SerializeField]
    private bool isSnowflakeVisible;

    [SerializeField]
    private GameObject raycastBlocker;

    /// <summary>
    /// A value of -1 means no load is pending. It is set by ShowLevelLoadingEffect and reset when
    /// the out animation finishes.
    /// </summary>
    private int sceneBuildId = -1;

    private void Awake()
    {
        base.Awake();

        content.SetActive(false);
    }

    private void Start()
    {
        // Removing the handler before adding it keeps a single subscription, so each load triggers
        // it once.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;

        animEventList.onAnimationEnd = OnSnowflakeAnimationEnd;
    }

    private void OnDestroy()
    {
        StopAllCoroutines ();

        animEventList.onAnimationEnd = null;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public void Show()
    {
        content.SetActive(true);
    }

    public void Hide()
    {
        content.SetActive(false);
    }

    private bool ShouldShowSnowFlakes (Scene scene)
    {
        return scene.buildIndex == (int)SceneID.Game || scene.buildIndex == (int)SceneID.mapScene || scene.buildIndex == (int)SceneID.mainMenu;
    }

    private float GetLevelLoadingDelay (Scene scene)
    {
        if (scene.buildIndex == (int)SceneID.mapScene)
            return LOADING_DELAY_MAP;
        else if (scene.buildIndex == 5)
            return LOADING_DELAY_GAME;
        else if (scene.buildIndex == (int)SceneID.mainMenu)
            return LOADING_DELAY_MENU;

        // Scenes not matched above get no delay.
        return 0.0f;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        FrostOverlay.Instance.ResetFrostOverlay();

        // Only loads started through ShowLevelLoadingEffect continue the transition. Any other
        // load just resets the frost overlay.
        if (ShouldShowSnowFlakes(scene) && isSnowflakeVisible)
            StartCoroutine(WaitForSceneLoading(scene));
    }

    IEnumerator WaitForSceneLoading (Scene scene)
    {
        yield return new WaitForSeconds (GetLevelLoadingDelay(scene));

        if (scene.buildIndex == (int)SceneID.mapScene)
        {
            // The map scene needs at least one world, and a second one whenever
            // LevelSelectController reports an extra world to load.
            yield return new WaitUntil(() => MapWorldManager.Instance.worlds.Count >= 1);

            yield return new WaitUntil(() => !LevelSelectController.HasAnyExtraWorldToLoad || MapWorldManager.Instance.worlds.Count >= 2);
        }
        
        yield return null;

        animCtrl.Play("Out_Anim");
    }

    public void ShowLevelLoadingEffect (int sceneBuildId)
    {
        raycastBlocker.SetActive(true);

        // WaitForSeconds uses scaled time, so a time scale of zero would stall the loading delay.
        Time.timeScale = 1;

        isSnowflakeVisible = true;

        animCtrl.Play("In_Anim");

        this.sceneBuildId = sceneBuildId;
    }

    public bool IsSnowFlakeHidden()
    {
        return !isSnowflakeVisible;
    }

    public void OnSnowflakeAnimationEnd (int animIndex)
    {
        // first half of the animation.
        if (animIndex == 0)
        {
            FrostOverlay.Instance.ResetFrostOverlay();

            StudioSceneManager.LoadSceneAsync(sceneBuildId);
        }
        else
        {
            // Any index other than 0 counts as the out animation ending, after which
            // IsSnowFlakeHidden returns true.
            raycastBlocker.SetActive(false);
            isSnowflakeVisible = false;

            sceneBuildId = -1;
        }
    }
}
