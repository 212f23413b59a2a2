/*
 * Drives one level button on the level map. SetLevel is the entry point: it stores the ID and
 * shows the stars. It then either replaces the button with an achievement box or picks a
 * background sprite and an optional effect prefab. Finally it places friend markers and subscribes
 * to friend updates. Unlock state is read from LevelPlayerPrefs and UnlockManager on each use. A
 * click on an unlocked button records the ID as the last visit and opens the play dialog.
 */
using System;
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevel : StudioButtonInteractable
{

    [HideInInspector]
    public bool IsActive;

    public LevelButtonTheme theme;

    public int ID;

    public StudioText MapName;
    public LevelStars StarContainer;
    public Button btn;
    public Image bgroundSprite;
    private Animation myAnimation;

    public bool IsUnlocked { get { return LevelPlayerPrefs.GetUnlock(ID); } }

    /// <summary>
    /// For the final level, played means a score above 0 has been saved. For any other level it
    /// means a later level is already unlocked, for example ID 5 with MaxLevelUnlocked 6.
    /// </summary>
    private bool IsPlayed
    {
        get
        {
            return (ID == LevelSelectController.MAXLEVEL) ?
                LevelPlayerPrefs.GetScore(ID) > 0
                : StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked > ID;
        }
    }

    [SerializeField]
    private GameObject starBase;

    /// <summary>
    /// Comparison for sorting buttons by ascending world-space height.
    /// </summary>
    public static int HeightComparer(SelectLevel x, SelectLevel y)
    {
        return (x.transform.position.y.CompareTo(y.transform.position.y));
    }

    /// <summary>
    /// Uses the position within each block of 20: ID 21 gives 1 (true), 22 gives 2 (false), and 40
    /// gives 0, which also counts as true.
    /// </summary>
    public static bool IsFirstPairLevel(int id)
    {
        int posInLevel = (id % 20);
        return posInLevel % 2 == 1 || posInLevel == 0;
    }

    protected void OnEnable()
    {
        base.OnEnable();
        // Re-read on each enable, so a level unlocked while the button was hidden becomes
        // clickable.
        IsInteractable = IsUnlocked;
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (IsUnlocked)
        {
            LevelSelectController.LastVisit = ID;
            LevelSelectController.ShowPlayDialog(ID);
        }
    }

    MapAchievementBox myAchievementBox;


    /// <summary>
    /// Runs at most once per button because of the early return. The label is hidden and the
    /// background made nearly transparent (alpha 0.01) rather than disabled.
    /// </summary>
    private void SpawnAchievementBox()
    {
        if (this.myAchievementBox != null)
            return;

        this.MapName.gameObject.SetActive(false);
        bgroundSprite.color = new Color(1f, 1f, 1f, 0.01f);

        var obj = Instantiate(BranchPairSetup.Instance.MapAchievementBoxPrefab);
        // Keeps the world position while parenting, then snaps the box to the button's position.
        obj.transform.SetParent(transform, true);
        obj.transform.position = this.transform.position;
        obj.SetActive(true);

        var be = obj.GetComponent<MapAchievementBox>();
        be.Initialize(ID);
        this.myAchievementBox = be;
    }

    public void SetLevel(int id)
    {
        // Finds the Button on demand, so SetLevel works even when the field was not assigned.
        if (btn == null )
        {
            btn = GetComponent<Button>();
        }
        ID = id;

       

        int LevelStar = LevelPlayerPrefs.GetStar(ID);
        StarContainer.gameObject.SetActive(IsUnlocked);
        StarContainer.SetStars(LevelStar, ID);
        starBase.SetActive(
            StarContainer.gameObject.activeSelf &&
            !GlobalData.IsDragonMiniBossLevel(ID) &&
            !GlobalData.IsDragonDoubleBossLevel(ID));

        starBase.SetActive(false);

        #region NEW BUTTON – ANIM
        if (StudioMapAchievementManager.Instance.IsAchievementLevel(ID))
        {
            SpawnAchievementBox();
        }
        else
        {
            if (myAnimation == null)
            {
                myAnimation = bgroundSprite.GetComponent<Animation>();
            }
            MapName.Set(ID.ToString());

            bool isPower = 
                ID == LevelSelectController.MAXLEVEL ||
                StudioSingleton<UnlockManager>.Instance.ToUnlockAnimal(ID) != Animals.None ||
                StudioSingleton<UnlockManager>.Instance.ToUnlockBoost(ID) != BoostType.None ||
                StudioSingleton<UnlockManager>.Instance.ToUnlockCharacterTheme(ID) != CharacterTheme.None ||
                StudioSingleton<UnlockManager>.Instance.ToUnlockBabyBirdTheme(ID) != RescueBirdTheme.None;
            // Level 1 never counts as a power level, even if it unlocks something.
            isPower = isPower && ID > 1;
            btn.interactable = IsUnlocked;
            SetButtonSprite(isPower);
            if (IsUnlocked)
            {
                MapName.gameObject.SetActive(true);
            }
            else
            {
                MapName.gameObject.SetActive(false);
            }
        }
        #endregion

        AddFriends();
        // Removing the handler first keeps at most one subscription, however often SetLevel is
        // called.
        StudiosFriendsMap.FriendsUpdated -= AddFriends;
        StudiosFriendsMap.FriendsUpdated += AddFriends;
    }

    void AddFriends()
    {
        // The handler detaches itself, so it reacts to a single FriendsUpdated raise per SetLevel
        // call.
        StudiosFriendsMap.FriendsUpdated -= AddFriends;

        // Unity's null check catches a button that was destroyed while still subscribed.
        if (this == null)
        {
            return;
        }

        if (!StudiosFriendsMap.HasInstance)
        {
            return;
        }

        // Old markers are destroyed first, so repeated updates don't stack duplicates.
        var oldFriend = transform.GetComponentsInChildren<StudiosLBFriendUI>(true);
        foreach (var o in oldFriend)
        {
            Destroy(o.gameObject);
        }

        var friends = StudiosFriendsMap.Instance.GetMapFriends(ID);
        for (int i = 0; i < friends.Count; i++)
        {
            var friend = StudiosFriendsMap.Instance.GetNewFriend();
            friend.gameObject.SetActive(true);
            friend.Initialize(friends[i]);
            SetFriendPosition(friend.transform, transform, i);
        }
    }

    void SetFriendPosition(Transform friendTransform, Transform levelTransform, int friendNumberAtLevel)
    {
        if (StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked == ID)
        {
            friendNumberAtLevel++;
        }

        // Slots alternate around the button: index 0 gives mul 0, 1 gives -1, 2 gives 1, 3 gives
        // -2 and 4 gives 2. On the highest unlocked level the index is shifted by one, so the
        // centre slot stays free and the first friend lands at -1.
        int mul = (friendNumberAtLevel + 1) / 2;
        if (friendNumberAtLevel % 2 != 0)
        {
            mul = -mul;
        }

        friendTransform.position = levelTransform.position +
                                   StudioUILib.LerpResolution(0.59f, 0.46f) * Vector3.up
                                   + mul * StudioUILib.LerpResolution(0.35f, 0.31f) * Vector3.right;
        // Each step outward tilts the marker 40 degrees more, with the two sides tilting in
        // opposite directions.
        friendTransform.Rotate(new Vector3(0, 0, StudioUILib.LerpResolution(-40, -40) * mul));
        friendTransform.SetParent(levelTransform, true);
    }

    private void SetButtonSprite(bool isPower)
    {
        var levelThemeSet = StudioSingletonSafe<SpriteLoader>.Instance.GetLevel(ID);
        myAnimation.enabled = false;
        bool isCurrent = StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked == ID;

        if (IsUnlocked)
        {
            if (isCurrent)
            {
                bgroundSprite.sprite = levelThemeSet.currentLevel;
                myAnimation.enabled = !GlobalData.IsDragonLevel(ID);
            }
            else
            {
                bgroundSprite.sprite = levelThemeSet.unlockedLevel;
                myAnimation.enabled = false;
            }
        }
        else // locked
        {
            bgroundSprite.sprite = levelThemeSet.lockedLevel;
            myAnimation.enabled = false;
        }

        IsInteractable = IsUnlocked;

        bgroundSprite.enabled = !GlobalData.IsDragonLevel(ID);
        // Any earlier effect is removed before a new one may spawn, so re-running SetLevel leaves
        // at most one effect.
        if (spawnedEffect != null)
        {
            Destroy(spawnedEffect);
            spawnedEffect = null;
        }

        GameObject prefab = null;

        if (GlobalData.IsDragonLevel(ID))
        {
            if (GlobalData.IsDragonDoubleBossLevel(ID))
            {
                prefab = this.IsPlayed ? 
                    StudioSingletonSafe<SpriteLoader>.Instance.effects.doubleBossMapButtonDestroyed :
                    StudioSingletonSafe<SpriteLoader>.Instance.effects.doubleBossMapButton;
            }
            else if (GlobalData.IsDragonMiniBossLevel(ID))
            {
                prefab = this.IsPlayed ?
                    StudioSingletonSafe<SpriteLoader>.Instance.effects.miniBossMapButtonDestroyed :
                    StudioSingletonSafe<SpriteLoader>.Instance.effects.miniBossMapButton;
            }
            else
            {
                prefab = this.IsPlayed ? 
                    StudioSingletonSafe<SpriteLoader>.Instance.effects.minionMapButtonDestroyed1 :
                    StudioSingletonSafe<SpriteLoader>.Instance.effects.minionMapButton1;
            }
        }
        else if (isPower && ID >= StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked)
        {
            // Power effects appear only on the current level or on levels still locked, never on
            // levels already passed.
            prefab =
                StudioSingletonSafe<SpriteLoader>.Instance.effects.PowerMapButton;
        }

        if (prefab != null)
        {
            spawnedEffect = Instantiate(prefab);
            spawnedEffect.transform.SetParent(transform, false);
            if (GlobalData.IsDragonLevel(ID))
            {
                // SetParent appends the effect as the last child. Moving it one index earlier puts
                // it before the previous last child, and the clamp turns -1 into 0 when the effect
                // is the only child.
                int siblingIndex = Mathf.Clamp(spawnedEffect.transform.GetSiblingIndex() - 1, 0, transform.childCount - 1);
                spawnedEffect.transform.SetSiblingIndex(siblingIndex);
            }
        }
    }

    private GameObject spawnedEffect;
}
