/*
 * Runs a theme panel that pages one item at a time through four tabs: player characters, baby
 * birds, dragons and animals. Show and ShowTheme clear the item view, call TabClicked to reset the
 * shared index and update the tab buttons, then open themePlane. Next and Prev move the index, and
 * ShowItem wraps it into the current tab's order array and calls the matching Set overload. The
 * character Set draws its item here, while the other overloads hand theirs to CharactersUI.
 * SelectClicked applies the shown character or dragon theme and redraws.
 */
using UnityEngine;
using Studio;
using System;
using Candlelight;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class ThemeUI : StudioSingletonSafe<ThemeUI> {

    /// <summary>
    /// Paging order of the character tab; Random sits at index 0, so every tab change opens on it.
    /// </summary>
    private CharacterTheme[] characterOrder = new CharacterTheme[] {
        CharacterTheme.Random,
        CharacterTheme.PlrCharacter_1,
        CharacterTheme.PlrCharacter_2,
        CharacterTheme.PlrCharacter_3,
        CharacterTheme.PlrCharacter_4,
        CharacterTheme.PlrCharacter_5,
        CharacterTheme.PlrCharacter_6,
        CharacterTheme.PlrCharacter_7
    };

    private RescueBirdTheme[] babyBirdOrder = new RescueBirdTheme[] {
        RescueBirdTheme.FlyAway_Bird_Pink,
        RescueBirdTheme.Attacking_Bird_First,
        RescueBirdTheme.FlyAway_Bird_Blue,
        RescueBirdTheme.FlyAway_Bird_Green,
        RescueBirdTheme.FlyAway_Bird_Yellow,
        RescueBirdTheme.Attacking_Bird_Second,
        RescueBirdTheme.FlyAway_Bird_Purple,
        RescueBirdTheme.FlyAway_Bird_Red
    };

    private EnemyTheme[] dragonOrder = new EnemyTheme[] {
        EnemyTheme.Random,
        EnemyTheme.Minion_First,
        EnemyTheme.Minion_Second,
        EnemyTheme.Minion_Third,
        EnemyTheme.MiniBoss,
        EnemyTheme.Boss
    };

    Animals[] animalsOrder = new Animals[]
    {
        Animals.AniObsolete3,
        Animals.Bg_Creature_2,
        Animals.AniObsolete4,
        Animals.Bg_Creature_1,
        Animals.AniObsolete1,
        Animals.AniObsolete2,
        Animals.Bg_Creature_3,
        Animals.Bg_Creature_4
    };

    /// <summary>
    /// Holds one sprite per player character and is used for two sets, characterLockedIcon and
    /// characterUnlockedIcon, which GetSprite chooses between.
    /// </summary>
    [System.Serializable]
    public class CharacterLockedIcons
    {
        public Sprite plrCharacter_1;
        public Sprite plrCharacter_2;
        public Sprite plrCharacter_3;
        public Sprite plrCharacter_4;
        public Sprite plrCharacter_5;
        public Sprite plrCharacter_6;
        public Sprite plrCharacter_7;
    }


    /// <summary>
    /// Applies the serialized StudioPivot to the panel's rect and keeps the theme plane hidden
    /// until Show opens it.
    /// </summary>
    void Awake()
	{
		base.Awake ();
		GetComponent<RectTransform>().pivot = StudioPivot.ToVector2();
		themePlane.gameObject.SetActive(false);
	}

    public PlaneTweener themePlane;

    public StudioText titleTxt;
    public Image unlockImg;

    [SerializeField]
    private Material unlockImgMat;
    
    [SerializeField]
    private GameObject shadow;

    public Image lockedImg;
    public StudioText nameText;
	public StudioText lockDesc;
	public GameObject lockObj;
	public GameObject selectObj;
	public GameObject selectedObj;

	public CharacterLockedIcons characterLockedIcon;
	public CharacterLockedIcons characterUnlockedIcon;

	public void Show() 
    {
        ShowTheme(TabType.CHARACTER);
	}

    public void ShowTheme(TabType tabType)
    {
        ShowItemClose();

        // Unity's overloaded equality makes this false on a destroyed component, which skips the
        // tab refresh but still calls themePlane.Show.
        if (this != null)
        {
            TabClicked(tabType);
        }

        themePlane.Show(null);
    }

	public void Close() {
		skeletonGraphicsAnim.transform.parent.gameObject.SetActive(false);
		themePlane.Close();
	}

	public TabType selectedTab;

    public enum TabType
    {
        NONE,
        CHARACTER,
        BABY_BIRD,
        DRAGON,
        ANIMALS
    }
    /// <summary>
    /// Position in the current tab's order array, shared by all tabs; TabClicked sets it to 0 and
    /// ShowItem wraps it back into range.
    /// </summary>
    private int index;

	private TabButton[] tabButtons;

	public void TabClicked(TabType newType) {
		titleTxt.Set (GetName(newType));
		selectedTab = newType;
		index = 0;

		ShowItem ();

		if (tabButtons == null) {
			// Passing true also finds inactive tab buttons; the array is looked up once and
			// reused, so buttons added later are not picked up.
			tabButtons = GetComponentsInChildren<TabButton> (true);
		}

		foreach (TabButton button in tabButtons) {
			if (button != null) {
				button.gameObject.SetActive (true);
				button.TabValueChanged (newType);
			}
		}
	}

	public static string GetName(TabType tabType)
	{
		switch (tabType) {
		case TabType.CHARACTER:
			return TextStrings.Get(Google2u.Localization.rowIds.ID_CHARACTER);
		case TabType.BABY_BIRD:
            return TextStrings.Get(Google2u.Localization.rowIds.ID_BUBBLE_BIRD);
        case TabType.DRAGON:
            return TextStrings.Get(Google2u.Localization.rowIds.ID_DRAGON);
        case TabType.ANIMALS:
            return TextStrings.Get(Google2u.Localization.rowIds.ID_SPY);
        default:
            return string.Empty; 
		}
	}

	/// <summary>
	/// There is no bounds check here because ShowItem wraps the index, so stepping past the last
	/// item lands on the first.
	/// </summary>
	public void Next() {

		index = index + 1;
		ShowItem ();
	}

	/// <summary>
	/// Going back from the first item gives -1, which ShowItem wraps to the last.
	/// </summary>
	public void Prev() {

		index = index - 1;
		ShowItem ();
	}

	/// <summary>
	/// Resets the item view to hidden, with the markers, lock panel, shadow, preview and random
	/// display off and the name blank; each Set overload then turns on only what its item needs.
	/// </summary>
	void ShowItemClose()
	{
		skeletonGraphicsAnim.transform.parent.gameObject.SetActive (false);
		randomChar.gameObject.SetActive(false);
		lockObj.SetActive (false);
		selectedObj.SetActive (false);
		selectObj.SetActive (false);
		lockedImg.gameObject.SetActive (false);
		shadow.SetActive (false);
		nameText.Set (string.Empty);
	}
	void ShowItem() {
		
		// Plays the UI button sound on every redraw, including tab changes and the redraw after a
		// selection.
		StudioSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(StudioSingletonSafe<BaseManager>.Instance.sfxUI.button, 0.3f);
		ShowItemClose ();

		if (selectedTab == TabType.CHARACTER) {

			// Adding the length before the modulo wraps one step either way: with 8 characters, -1
			// gives (-1 + 8) % 8 = 7 and 8 gives 16 % 8 = 0. Next and Prev move one step per
			// redraw, so the index never falls below -length.
			index = (index + characterOrder.Length) % characterOrder.Length;
			Set (characterOrder [index]);

		} else if (selectedTab == TabType.BABY_BIRD) {

			index = (index + babyBirdOrder.Length) % babyBirdOrder.Length;
			Set (babyBirdOrder [index]);

		} else if (selectedTab == TabType.DRAGON) {

			index = (index + dragonOrder.Length) % dragonOrder.Length;
			Set (dragonOrder [index]);

		}
        else if (selectedTab == TabType.ANIMALS)
        {
            index = (index + animalsOrder.Length) % animalsOrder.Length;
            Set(animalsOrder[index]);
        }
	}

    /// <summary>
    /// Draws a character item in this panel. An unlocked item shows the select button, or the
    /// selected marker if it is the current theme, plus an idle animation or the random display. A
    /// locked item shows the lock panel, the required level and a fill on unlockImgMat for progress
    /// toward it.
    /// </summary>
    void Set(CharacterTheme myTheme)
    {
        nameText.Set(Extensions.GetName(myTheme));

        if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(myTheme))
        {
            lockedImg.gameObject.SetActive(false);
            selectObj.SetActive(true);
            shadow.SetActive(false);

            if (myTheme == CharacterTheme.Random)
            {
                randomChar.Refresh();
            }
            else
            {
                SetUnlockedCharacter(myTheme, true);
            }
            selectedObj.SetActive(myTheme == StudioSingleton<BubbleThemeManager>.Instance.charTheme);
            selectObj.SetActive(myTheme != StudioSingleton<BubbleThemeManager>.Instance.charTheme);
        }
        else
        {
            lockObj.SetActive(true);
            lockedImg.sprite = GetSprite(myTheme);
            unlockImg.sprite = GetSprite(myTheme,false);
            lockedImg.gameObject.SetActive(true);
            shadow.SetActive(true);

            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));

            if (StudioSingleton<UnlockManager>.HasInstance && StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap != null && StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap.ContainsKey(myTheme))
            {
                lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap[myTheme]);
            }

            // A character missing from the unlock table shows no progress.
            if (!StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap.ContainsKey(myTheme))
            {
                return;
            }
            // Progress runs from the previous unlock level to this one. For example, with unlock
            // levels 0, 10 and 20, a character at 20 has prev 10; with MaxLevelUnlocked 15 the
            // ratio is (15 - 10) / (20 - 10) = 0.5, which unlockFillCurve turns into the _Fill
            // value.
            int prevUnlockLevel = GetPrevCharacterLevel(myTheme);
            int nextUnlockLevel = StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap[myTheme];
            float curLevel = StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked - prevUnlockLevel;
            float totalLevelToUnlockNext = nextUnlockLevel - prevUnlockLevel;
            unlockFloatValue = unlockFillCurve.Evaluate(curLevel / totalLevelToUnlockNext);
            unlockImgMat.SetFloat("_Fill", unlockFloatValue);

        }
    }

    /// <summary>
    /// Returns the highest unlock level in the table that is below curChar's own, or 0 if none is,
    /// and never chooses values below 0. For example, levels {0, 10, 20, 30} with curChar at 20
    /// return 10.
    /// </summary>
    int GetPrevCharacterLevel(CharacterTheme curChar)
    {
        int curLevelInt = StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap[curChar];
        int prevLevel = 0;

        foreach (int iterator in StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap.Values)
        {
            if (iterator >= prevLevel && iterator < curLevelInt)
            {
                prevLevel = iterator;
            }
        }
        return prevLevel;
    }

    /// <summary>
    /// locked picks between the two icon sets; any theme without a case, such as Random, logs an
    /// error and falls back to the first locked icon.
    /// </summary>
    Sprite GetSprite(CharacterTheme me, bool locked = true)
    {
        switch (me)
        {
            case CharacterTheme.PlrCharacter_1:
                return locked ? characterLockedIcon.plrCharacter_1 : characterUnlockedIcon.plrCharacter_1;
            case CharacterTheme.PlrCharacter_2:
                return locked ? characterLockedIcon.plrCharacter_2 : characterUnlockedIcon.plrCharacter_2;
            case CharacterTheme.PlrCharacter_3:
                return locked ? characterLockedIcon.plrCharacter_3 : characterUnlockedIcon.plrCharacter_3;
            case CharacterTheme.PlrCharacter_4:
                return locked ? characterLockedIcon.plrCharacter_4 : characterUnlockedIcon.plrCharacter_4;
            case CharacterTheme.PlrCharacter_5:
                return locked ? characterLockedIcon.plrCharacter_5 : characterUnlockedIcon.plrCharacter_5;
            case CharacterTheme.PlrCharacter_6:
                return locked ? characterLockedIcon.plrCharacter_6 : characterUnlockedIcon.plrCharacter_6;
            case CharacterTheme.PlrCharacter_7:
                return locked ? characterLockedIcon.plrCharacter_7 : characterUnlockedIcon.plrCharacter_7;
        }
        StudioLog.Error("TabManager: Unlock Character: " + me);
        return characterLockedIcon.plrCharacter_1;
    }

	/// <summary>
	/// Baby birds only get the lock panel and level label here, and no select marker is set; the
	/// item itself is passed to CharactersUI.Show whether it is locked or not.
	/// </summary>
	void Set(RescueBirdTheme myTheme) {

		nameText.Set (Extensions.GetName (myTheme));

		if (!StudioSingleton<UnlockManager>.Instance.IsUnlocked (myTheme)) {
			lockObj.SetActive (true);

			lockDesc.Set (TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));

			if (StudioSingleton<UnlockManager>.HasInstance && StudioSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap != null && StudioSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap.ContainsKey (myTheme)) {
				lockDesc.Set (TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + StudioSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap [myTheme]);
			}

		}
		StudioSingletonSafe<CharactersUI>.Instance.Show (myTheme);
	}

	/// <summary>
	/// Works like the bird overload, but an unlocked dragon also shows the selected marker if it is
	/// the current dragon theme, or the select button otherwise.
	/// </summary>
	void Set(EnemyTheme myTheme) {

		nameText.Set (Extensions.GetName (myTheme));

		if (!StudioSingleton<UnlockManager>.Instance.IsUnlocked (myTheme)) {
			lockObj.SetActive (true);

			lockDesc.Set (TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));

			if (StudioSingleton<UnlockManager>.HasInstance && StudioSingleton<UnlockManager>.Instance.dragonThemeUnlockMap != null && StudioSingleton<UnlockManager>.Instance.dragonThemeUnlockMap.ContainsKey (myTheme)) {
				lockDesc.Set (TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + StudioSingleton<UnlockManager>.Instance.dragonThemeUnlockMap [myTheme]);
			}

		} else {
			
			if (myTheme == StudioSingleton<BubbleThemeManager>.Instance.dragTheme) {
				
				selectedObj.SetActive (true);

			} else {
				
				selectObj.SetActive (true);

			}

		}
		StudioSingletonSafe<CharactersUI>.Instance.Show (myTheme);
	}

    void Set(Animals myTheme)
    {
        nameText.Set(Extensions.GetName(myTheme));

        if (!StudioSingleton<UnlockManager>.Instance.IsUnlocked(myTheme))
        {
            lockObj.SetActive(true);

            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));

            if (StudioSingleton<UnlockManager>.HasInstance && StudioSingleton<UnlockManager>.Instance.animalUnlockMap != null && StudioSingleton<UnlockManager>.Instance.animalUnlockMap.ContainsKey(myTheme))
            {
                lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + StudioSingleton<UnlockManager>.Instance.animalUnlockMap[myTheme]);
            }

        }
        StudioSingletonSafe<CharactersUI>.Instance.Show(myTheme);
    }


    /// <summary>
    /// Applies the item at the current index for the character or dragon tab and logs the choice to
    /// analytics; on other tabs it only logs an error. The redraw afterwards moves the selected
    /// marker to the new theme.
    /// </summary>
    public void SelectClicked() {

		if (selectedTab == TabType.CHARACTER) {

            StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit("Button", "ThemeCharacterSelected", characterOrder[index].ToString());
            StudioFirebaseAnalytics.ThemeCharacterSelected(characterOrder[index]);

            StudioSingleton<BubbleThemeManager>.Instance.SetTheme (characterOrder [index]);

		} else if (selectedTab == TabType.DRAGON) {

			StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit ("Button", "ThemeDragonSelected", dragonOrder [index].ToString());

			StudioSingleton<BubbleThemeManager>.Instance.SetTheme (dragonOrder [index]);
			
		} else {

			StudioLog.Error("Unknown tab: " + selectedTab + " pressing select button");

		}

		ShowItem ();
	}

	/// <summary>
	/// Maps the 0 to 1 progress ratio from the character Set onto the material's _Fill value.
	/// </summary>
	[SerializeField]
	private AnimationCurve unlockFillCurve;
	float unlockFloatValue;

    [SerializeField]
    private StudioPivot StudioPivot;
    [SerializeField]
    private SkeletonGraphic skeletonGraphicsAnim;

    /// <summary>
    /// Swaps the preview's skeleton data for the character, reinitializes it and loops the Idle
    /// animation on track 0. The parent is deactivated first; showTweenEffect then reveals it
    /// through the parent's TweenMe, and otherwise it is simply reactivated.
    /// </summary>
    public void SetUnlockedCharacter(CharacterTheme characterTheme, bool showTweenEffect)
    {
        skeletonGraphicsAnim.transform.parent.gameObject.SetActive(false);
        skeletonGraphicsAnim.skeletonDataAsset = StudioSingletonSafe<SpineLoader>.Instance.GetSkeletonData(characterTheme);
        skeletonGraphicsAnim.Initialize(true);
        skeletonGraphicsAnim.AnimationState.SetAnimation(0, "Idle", true);

        if (showTweenEffect)
        {
            skeletonGraphicsAnim.transform.parent.gameObject.GetComponent<TweenMe>().Show(null);
        }
        else
        {
            skeletonGraphicsAnim.transform.parent.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Display for the Random character; ShowItemClose hides it and the character Set refreshes it.
    /// </summary>
    [SerializeField]
    private RandomCharacterThemeDisplay randomChar;
}
