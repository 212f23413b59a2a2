using UnityEngine;
using System.Collections;
using Studio;
using TMPro;

public class LevelSelectController : MonoBehaviour
{
    public static float minCam = 0;
    public static float maxCam = 500;

    public static int LastVisit = -1;
    public static int NewUnlockedLevel = -1;

    public static bool FinishedSetup = false;
    public static bool FinishedMoveSquirrelIcon = true;
    public static bool NewLevelRewardReceived = true;

    public MoveMeManipulated lifeSpawnerIcon;
    public Transform lifeSpawnerIconParent;

    public static bool HasAnyExtraWorldToLoad = true;

    public PlaneTweener PlayMenuUI;
    public TweenMe lifeInfo;

    public TextMeshProUGUI LevelText;
    public TextMeshProUGUI highScoreText;
    public GameObject[] HighestStars;

    public static int QueuedLevel;
    public static int QueuedStar;
    public static int QueuedHighScore;

    public static bool needShowPlayDialog = false;

    public GameObject SquirrelIcon;

    public static bool UsingLevelUp;
    public static bool needUpdateMoveSquirrelIcon = false;
    public static bool needShowLevelsComplete = false;
    public static bool IsSecondWitchAttack;
    public Animation toPlayClick;
    bool FinishedPositioning = false;

    public Transform MapCanvas;
    TouchScroller myScroller;

    float maxCamDelta = -0.4f;

    const float IpadGap = 0;
    const float IphoneGap = -1.1f;

    /// <summary>
    /// On a first-time map (only level 1 unlocked) with no pending unlock, the marker starts from
    /// level 1.
    /// </summary>
    void Awake()
    {
        myScroller = GetComponent<TouchScroller>();

        if (UnlockManager.Instance.MaxLevelUnlocked == 1)
        {
            LevelSelectController.LastVisit = LevelSelectController.NewUnlockedLevel == -1 ? 1 : LevelSelectController.LastVisit;
        }

        HasAnyExtraWorldToLoad = true;
        BgMusicManager.Instance.PlayMapClip();
    }

    void SetScaling()
    {
        float baseRes = (4f / 3f);
        float res = Screen.width * 1f / Screen.height;
        // Aspect ratio times 4/3, e.g. a 0.75 screen gives 1.0 and 0.5625 gives 0.75.
        float diff = res * baseRes;

        MapCanvas.localScale = new Vector3(diff, diff, 1);

        minCam = Camera.main.orthographicSize - 7.68002f * diff - StudioUILib.MAP_OFFSET;

        maxCamDelta = StudioUILib.LerpResolution(0, IphoneGap);
        // A world is treated as visible within half its height plus the camera size plus a margin
        // of at least one frame's maximum scroll.
        visibilityDelta = 7.68002f * MapCanvas.localScale.y + Camera.main.orthographicSize + Mathf.Max(MAX_CAM_MOVE_PER_FRAME, 0.5f);
    }

    void OnEnable()
    {
        myScroller.enabled = true;
        Clean();
        SetScaling();
        FinishedPositioning = false;
        // Reset on each enable so the camera snaps to the marker again after the map is reopened.
        setCamPosOnlyOnce = false;

        if (!FinishedMoveSquirrelIcon)
        {
            needUpdateMoveSquirrelIcon = true;
        }

        if (Application.isPlaying)
            FinishedSetup = true;

        SetMaxCam(UnlockManager.Instance.GetCamLockLevel());
        SELDAVEXLoading.Instance.Hide();
    }

    void Clean()
    {
        //Clear here
        if (lifeSpawnerIcon != null)
            lifeSpawnerIcon.gameObject.SetActive(false);

        if (PlayButtonLayover != null)
            PlayButtonLayover.SetActive(false);

        if (PlayMenuUI != null)
            PlayMenuUI.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        StopAllCoroutines();
        
        Clean();
        needShowPlayDialog = false;
    }

    public const int MAXLEVEL = 2700;
    public MapWorldManager worldManager;

    void SetMaxCam(int level)
    {
        //Set map size depending on the locked level
        worldManager.GetLevelAsync(Mathf.Min(MAXLEVEL, level), (lbp) =>
        {
            SetMaxCamByLevel(lbp, true);
        });
    }

    public void SetMaxCamByLevel(SelectLevel level, bool setMaxCamByWorld = false)
    {
        if (level == null)
            return;

        if (!setMaxCamByWorld)
        {
            // Without the world option the limit sits one unit above the level button plus the
            // resolution gap; the final level adds room for the coming-soon area.
            maxCam = (level.transform.position.y + maxCamDelta) + 1f;

            if (level.ID == MAXLEVEL)
                maxCam += ComingSoonGap;
        }
        else
        {
            Transform World = level.transform.parent.parent.parent;
            // Three parents up is the world root; the limit goes a gate gap above it, lerped
            // between 7.5 and 5 by resolution.
            maxCam = World.position.y + Mathf.Lerp(GATE_GAP_MAX, GATE_GAP_MIN, StudioUILib.GetMyLerpResolution(false));
        }
    }


    const float ComingSoonGap = 1.8f;

    [SerializeField] GameObject pfxHeartPlaced;
    float visibilityDelta;

    public BranchPairSetup branchPairSetup;

    const float GATE_GAP_MAX = 7.5f;
    const float GATE_GAP_MIN = 5f;
    const float CAM_Y_OFFSET = 1f;
    float lastCheckPosY;
    const float MIN_MOVE_VISIBILITY_CHECK = 0.5f;
    const float MAX_CAM_MOVE_PER_FRAME = 0.9f;

    void Update()
    {
        if (FinishedSetup)
        {
            if (needShowLevelsComplete)
            {
                ComingSoonButton.ShowComingSoonDialog();
                needShowLevelsComplete = false;
            }

            if (needUpdateMoveSquirrelIcon)
            {
                StartCoroutine(UnlockingAnimations());
            }

            if (!FinishedPositioning)
            {
                if (NewUnlockedLevel == -1)
                {
                    worldManager.GetLevelAsync(UnlockManager.Instance.MaxLevelUnlocked, (lbp) =>
                    {
                        SquirrelIcon.transform.position = lbp.transform.position;
                        if (!setCamPosOnlyOnce)
                        {
                            setCamPosOnlyOnce = true;
                            MoveCam(SquirrelIcon.transform.position.y + 1f);
                        }
                        FinishedPositioning = true;
                    });
                }
                else
                {
                    if (!setCamPosOnlyOnce)
                    {
                        setCamPosOnlyOnce = true;
                        // The first level of each 20-level world is not looked up; the camera
                        // follows the marker instead, and the flag is cleared so this branch
                        // repeats each frame.
                        if (NewUnlockedLevel % 20 == 1)
                        {
                            setCamPosOnlyOnce = false;
                            MoveCam(SquirrelIcon.transform.position.y + 1f);
                        }
                        else
                        {
                            worldManager.GetLevelAsync(NewUnlockedLevel, (lbp) =>
                            {
                                MoveCam(lbp.transform.position.y + 1f);
                            });
                        }
                    }

                    // Positioning only ends after the icon move; then the new level becomes the
                    // last visit and the pending unlock is cleared.
                    FinishedPositioning = FinishedMoveSquirrelIcon;
                    if (FinishedPositioning)
                    {
                        LastVisit = NewUnlockedLevel;
                        NewUnlockedLevel = -1;
                    }
                }
            }

            // Waits for the marker move so the dialog does not open while the camera is still
            // travelling.
            if (needShowPlayDialog && FinishedSetup && FinishedMoveSquirrelIcon)
            {
                needShowPlayDialog = false;

                LevelText.text = QueuedLevel.ToString("00");
                highScoreText.text = LevelPlayerPrefs.GetScore(QueuedLevel).ToString();
                // The high score panel is hidden while the stored score is 0.
                highScoreText.transform.parent.parent.parent.gameObject.SetActive(highScoreText.text != "0");

                for (int i = 0; i < 3; i++)
                {
                    HighestStars[i].SetActive(i < QueuedStar);
                }
                PlayMenuUI.gameObject.SetActive(true);
                PlayMenuUI.transform.position = new Vector3(PlayMenuUI.transform.position.x, Camera.main.transform.position.y, PlayMenuUI.transform.position.z);

                lifeInfo.gameObject.SetActive(true);
            }
        }
    }

    void MoveCam(float newposy, bool checkLoading = true)
    {
        // The scroller works in hundredths of a world unit, so it is set before clamping and may
        // hold a value beyond the camera limits.
        myScroller.scrollPosition.y = newposy * 100;
        newposy = Mathf.Clamp(newposy, minCam, maxCam);

        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,
            newposy,
            Camera.main.transform.position.z);

        if (checkLoading)
            HasAnyExtraWorldToLoad = NeedAnyWorldIdToLoad();

        float delta = Mathf.Abs(lastCheckPosY - newposy);

        // Visibility is rechecked only after moving more than 0.5 units, to avoid scanning every
        // world each frame.
        if (delta > 0.5f)
        {
            lastCheckPosY = newposy;
            CheckWorldVisibility();
        }
    }

    void CheckWorldVisibility()
    {
        foreach (var mapWorld in MapWorldManager.Instance.worlds.Values)
        {
            mapWorld.SetVisibility(IsWorldPositionVisible(mapWorld.transform.position.y));
        }
    }

    float GetWorldPosition(int worldId)
    {
        // Each world is 15.36004 units tall scaled by the map canvas, e.g. world 3 at scale 1 sits
        // 30.72 above the manager.
        return (worldId - 1) * 15.36004f * MapCanvas.localScale.y + MapWorldManager.Instance.transform.position.y;
    }

    bool IsWorldIdVisible(int worldId)
    {
        return IsWorldPositionVisible(GetWorldPosition(worldId));
    }

    bool IsWorldPositionVisible(float worldPosY, float addDelta = 0f)
    {
        return Mathf.Abs(worldPosY - Camera.main.transform.position.y) < visibilityDelta + addDelta;
    }

    void LateUpdate()
    {
        if (!FinishedPositioning)
            return;
        
        if (myScroller.scrollPosition.y != prevY)
        {
            float newTarget = Mathf.Clamp(myScroller.scrollPosition.y, minCam * 100f, maxCam * 100f);

            if (prevY != float.MinValue)
            {
                // Limits each frame's scroll to 90 hundredths (0.9 units), matching
                // MAX_CAM_MOVE_PER_FRAME; the MinValue sentinel skips this on the first scroll.
                newTarget = Mathf.Clamp(newTarget, prevY - 90, prevY + 90);
            }
            myScroller.scrollPosition = new Vector2(0, newTarget);

            TouchScroller.EnableFlip = true;

            // While a visible world is still loading, the scroll is rejected and pulled back to
            // the camera so the player never sees an unloaded section.
            if (!NeedAnyWorldIdToLoad())
            {
                MoveCam(myScroller.scrollPosition.y / 100f, false);
                prevY = myScroller.scrollPosition.y;
            }
            else
            {
                TouchScroller.EnableFlip = false;
                myScroller.scrollPosition.y = Mathf.Clamp(Camera.main.transform.position.y * 100f, minCam * 100f, maxCam * 100f);
                Debug.LogWarning("Locking Camera, rejecting scroll");
            }
        }
    }

    float prevY = float.MinValue;

    bool NeedAnyWorldIdToLoad()
    {
        // Nearest world boundary to the scroll position, rounded by adding 0.5 before truncating.
        int basecenterid = (int)(((myScroller.scrollPosition.y / 100f) / 15.36004f / MapCanvas.localScale.y) + 0.5f);

        bool loadingASceneThatCanBeSeen = false;
        for (int i = 0; i < 2; i++)
        {
            // Requests the last level of the two worlds around that boundary; boundary 0 is raised
            // to level 1.
            int targetWorldToLoad = Mathf.Max(1, (basecenterid + i) * 20);
            if (!worldManager.IsLevelLoaded(targetWorldToLoad))
            {
                if (IsWorldIdVisible(basecenterid + i))
                    loadingASceneThatCanBeSeen = true;


                worldManager.GetLevelAsync(targetWorldToLoad);
            }
        }

        return loadingASceneThatCanBeSeen;
    }

    const float LEVEL_INDICATOR_SPEED = 1.7f;
    bool setCamPosOnlyOnce = false;
    IEnumerator UnlockingAnimations()
    {
        // Cleared first so Update does not start this coroutine again on the next frame.
        needUpdateMoveSquirrelIcon = false;
        FinishedMoveSquirrelIcon = false;
        if (SquirrelIcon != null)
        {
            LastVisit = Mathf.Clamp(LastVisit, 1, MAXLEVEL);
            SelectLevel LastButton = null;
            worldManager.GetLevelAsync(LastVisit, (lbp) =>
            {
                LastButton = lbp;
            });
            // Polls world loading, since the callback may run in a later frame.
            while (!worldManager.IsLevelLoaded(LastVisit))
                yield return null;

            if (SquirrelIcon != null && LastButton != null)
            {
                SquirrelIcon.transform.position = LastButton.transform.position;
            }

            yield return new WaitUntil(ShowAdPopup.Instance.CanMoveLevelIndicator);
            StartCoroutine(MovingIcon());
        }
    }

    IEnumerator MovingIcon()
    {
        yield return new WaitForSeconds(0.2f);
        yield return new WaitUntil(TouchScroller.IsEnabled);
        StudioLog.Info("MovingIcon on map to: " + NewUnlockedLevel);

        if (NewUnlockedLevel >= 1 && NewUnlockedLevel <= MAXLEVEL)
        {
            SelectLevel NewButton = null;
            worldManager.GetLevelAsync(NewUnlockedLevel, (lbp) =>
           {
               NewButton = lbp;
           });

            while (!worldManager.IsLevelLoaded(NewUnlockedLevel))
                yield return null;

            float distance = Vector2.Distance((Vector2)NewButton.transform.position, (Vector2)SquirrelIcon.transform.position);
            // Travel time is distance over 1.7 units per second, clamped to 0.4 to 4 s, then
            // scaled by the runtime delay factor.
            float moveTime = Mathf.Clamp((distance) / LEVEL_INDICATOR_SPEED, 0.4f, 4f) * DelayMulti();

            MovingQueue mq = SquirrelIcon.GetComponent<MovingQueue>();
            mq.moveTo(NewButton.transform.position, moveTime);

            // The extra 0.3 s lets the move finish before the play dialog may open.
            yield return new WaitForSeconds(moveTime + 0.3f);
        }

        yield return new WaitUntil(TouchScroller.IsEnabled);
        FinishedMoveSquirrelIcon = true;
    }

    float DelayMulti()
    {
        if (StudioLibSetting.IsAmazonUndergroundRuntime())
        {
            return 1.8f;
        }
        return 1.0f;
    }

    public GameObject PlayButtonLayover;

    public void PlayGame()
    {
        PlayButtonLayover.SetActive(true);
        toPlayClick.Play();
        StartCoroutine(PlayGameCoroutine());
    }

    IEnumerator PlayGameCoroutine()
    {
        yield return new WaitForSeconds(0.1f * DelayMulti());

        // Set before checking lives, so the current level changes even when the life shop opens
        // instead.
        GlobalData.SetCurrentLevel(QueuedLevel);
        if (ItemManager.Lifes > 0)
        {
            ItemManager.Instance.SpendLife(1);

            MoveMeManipulated lifeIconMover = Instantiate(lifeSpawnerIcon);

            lifeIconMover.transform.SetParent(lifeSpawnerIconParent, false);
            lifeIconMover.transform.position = lifeSpawnerIcon.transform.position;

            PopupCanvas.Instance.studiosLeaderboardPlane.Close();

            lifeIconMover.Show(() =>
            {
                // The map may be destroyed before the tween finishes, so the coroutine starts only
                // while this object still exists.
                if (this != null)
                    StartCoroutine(LoadLevel(lifeIconMover.transform.GetChild(0).gameObject));
            });
        }
        else
        {
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.LIFE_SHOP);
        }

        yield return new WaitForSeconds(0.3f * DelayMulti());
        PlayButtonLayover.SetActive(false);
    }

    IEnumerator LoadLevel(GameObject enableObj)
    {
        SELDAVEXLoading.Instance.ShowLevelLoadingEffect((int)SceneID.Game);
        yield return new WaitForSeconds(0.2f);
    }


    public void ClosePlayDialog()
    {
        lifeInfo.CloseDisable();
        PlayMenuUI.Close(() =>
        {
            PlayMenuUI.gameObject.SetActive(false);
        });
    }

    public static void ShowPlayDialog(int level)
    {
        // Out-of-range levels are clamped into 1 to MAXLEVEL before stars and score are read.
        int showLevel = Mathf.Clamp(level, 1, MAXLEVEL);
        needShowPlayDialog = true;
        QueuedLevel = showLevel;
        QueuedStar = LevelPlayerPrefs.GetStar(QueuedLevel);
        QueuedHighScore = LevelPlayerPrefs.GetScore(QueuedLevel);
    }
}
