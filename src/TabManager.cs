/*
 * Drives a carousel of themes inside the selected tab: characters, baby birds, dragons or animals.
 * Next and Prev move a shared index. Show wraps that index into the current tab's order array and
 * calls the matching Set overload. Each Set writes the name and shows either the lock panel with
 * its unlock level or a select marker, then asks CharactersUI to display the theme. SelectClicked
 * applies the current character or dragon theme through BubbleThemeManager and redraws. The same
 * index serves every tab, so Show's wrap keeps it in range for whichever array is active.
 */
using UnityEngine;
using Studio;
using Google2u;
using TMPro;
using UnityEngine.UI;
using rowIds = Google2u.Localization.rowIds;

public class TabManager : MonoBehaviour
{
    /// <summary>
    /// NONE has no order array, so Show draws nothing for it and leaves every marker hidden.
    /// </summary>
    public enum TabType { NONE, CHARACTER, BABY_BIRD, DRAGON, ANIMALS }

    public TextMeshProUGUI tabText;

    public Image lockedImg;
    public StudioText nameText;
    public StudioText lockDesc;

    public GameObject lockObj;
    public GameObject selectObj;
    public GameObject selectedObj;

    public TabType selectedTab;
    public CharacterLockedIcons characterLockedIcon;

    /// <summary>
    /// Position in the active order array; Next and Prev may push it one step out of range, and
    /// Show wraps it back.
    /// </summary>
    private int index = 0;
    private TabButton[] tabButtons;


    /// <summary>
    /// Sprites shown for locked characters, chosen by GetSprite.
    /// </summary>
    [System.Serializable]
    public class CharacterLockedIcons
    {
        public Sprite bear;
        public Sprite cat;
        public Sprite fox;
        public Sprite rabbit;
        public Sprite squirrel;
        public Sprite raccoon;
    }
    
    /// <summary>
    /// Character display order; Random comes first and the numbered characters are deliberately not
    /// in numeric order.
    /// </summary>
    private CharacterTheme[] characterOrder = {CharacterTheme.Random,
        CharacterTheme.PlrCharacter_1, CharacterTheme.PlrCharacter_5,
        CharacterTheme.PlrCharacter_3, CharacterTheme.PlrCharacter_4,
        CharacterTheme.PlrCharacter_2,CharacterTheme.PlrCharacter_6};


    /// <summary>
    /// Baby bird display order, with no Random entry.
    /// </summary>
    private RescueBirdTheme[] babyBirdOrder = {RescueBirdTheme.FlyAway_Bird_Pink,
                                                RescueBirdTheme.Attacking_Bird_First,
                                                RescueBirdTheme.FlyAway_Bird_Blue,
                                                RescueBirdTheme.FlyAway_Bird_Green,
                                                RescueBirdTheme.FlyAway_Bird_Yellow,
                                                RescueBirdTheme.Attacking_Bird_Second,
                                                RescueBirdTheme.FlyAway_Bird_Purple,
                                                RescueBirdTheme.FlyAway_Bird_Red};



    /// <summary>
    /// Dragon display order, Random first and Boss last.
    /// </summary>
    private EnemyTheme[] dragonOrder = {EnemyTheme.Random, 
                                        EnemyTheme.Minion_First, EnemyTheme.Minion_Second,
                                        EnemyTheme.Minion_Third, EnemyTheme.MiniBoss,
                                        EnemyTheme.Boss};
    /// <summary>
    /// Animal display order, interleaving Bg_Creature and AniObsolete entries as listed.
    /// </summary>
    private Animals[] animalsOrder = { Animals.AniObsolete3,
                                        Animals.Bg_Creature_2,
                                        Animals.AniObsolete4,
                                        Animals.Bg_Creature_1,
                                        Animals.AniObsolete1,
                                        Animals.AniObsolete2,
                                        Animals.Bg_Creature_3,
                                        Animals.Bg_Creature_4};



    /// <summary>
    /// Localized tab title; NONE, or any value without a case, yields an empty string.
    /// </summary>
    public static string GetName(TabType tabType)
    {
        switch (tabType)
        {
            case TabType.CHARACTER:
                return TextStrings.Get(rowIds.ID_CHARACTER);
            case TabType.BABY_BIRD:
                return TextStrings.Get(rowIds.ID_BUBBLE_BIRD);
            case TabType.DRAGON:
                return TextStrings.Get(rowIds.ID_DRAGON);
            case TabType.ANIMALS:
                return TextStrings.Get(rowIds.ID_SPY);
            default:
                return string.Empty;
        }
    }


    public void Next()
    {
        index++;
        Show();
    }


    public void Prev()
    {
        index--;
        Show();
    }
   

    /// <summary>
    /// Markers are cleared first so only the one the Set overload turns on stays visible.
    /// </summary>
    void Show()
    {
        lockObj.SetActive(false);
        selectedObj.SetActive(false);
        selectObj.SetActive(false);
        if (selectedTab == TabType.CHARACTER)
        {
            // Adding the length before the modulo keeps the result non-negative. With seven
            // characters, Prev from 0 gives (-1 + 7) % 7 = 6, the last entry, and Next from 6
            // gives (7 + 7) % 7 = 0.
            index = (index + characterOrder.Length) % characterOrder.Length;
            Set(characterOrder[index]);
        }
        else if (selectedTab == TabType.BABY_BIRD)
        {
            index = (index + babyBirdOrder.Length) % babyBirdOrder.Length;
            Set(babyBirdOrder[index]);
        }
        else if (selectedTab == TabType.DRAGON)
        {
            index = (index + dragonOrder.Length) % dragonOrder.Length;
            Set(dragonOrder[index]);
        }
        else if (selectedTab == TabType.ANIMALS)
        {
            index = (index + animalsOrder.Length) % animalsOrder.Length;
            Set(animalsOrder[index]);
        }
    }


    /// <summary>
    /// Unlocked characters get the select marker and are shown in CharactersUI. Locked ones close
    /// every CharactersUI view and show the locked sprite and the unlock level. The selected marker
    /// is never turned on for characters.
    /// </summary>
    void Set(CharacterTheme myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(myTheme))
        {
            lockedImg.gameObject.SetActive(false);
            selectObj.SetActive(true);
            StudioSingletonSafe<CharactersUI>.Instance.Show(myTheme, false);
        }
        else
        {
            StudioSingletonSafe<CharactersUI>.Instance.CloseAll();
            lockObj.SetActive(true);
            lockedImg.sprite = GetSprite(myTheme);
            lockedImg.gameObject.SetActive(true);
            // The label starts as the bare level text and gets the unlock level appended only when
            // the map has an entry; a theme mapped to 12 shows the level text followed by " 12".
            lockDesc.Set(TextStrings.Get(rowIds.ID_LEVEL));
            if (StudioSingleton<UnlockManager>.HasInstance)
            {
                if (StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap != null)
                {
                    if (StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap.ContainsKey(myTheme))
                        lockDesc.Set(TextStrings.Get(rowIds.ID_LEVEL) + " " + StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap[myTheme]);
                }
            }
        }
  
    }

    /// <summary>
    /// Maps each numbered character to its locked icon; any other theme, Random included, logs an
    /// error and falls back to the fox sprite.
    /// </summary>
    private Sprite GetSprite(CharacterTheme me)
    {
        switch (me)
        {
            case CharacterTheme.PlrCharacter_4:
                return characterLockedIcon.bear;
            case CharacterTheme.PlrCharacter_1:
                return characterLockedIcon.fox;
            case CharacterTheme.PlrCharacter_5:
                return characterLockedIcon.cat;
            case CharacterTheme.PlrCharacter_3:
                return characterLockedIcon.rabbit;
            case CharacterTheme.PlrCharacter_6:
                return characterLockedIcon.raccoon;
            case CharacterTheme.PlrCharacter_2:
                return characterLockedIcon.squirrel;
        }
        StudioLog.Error("TabManager: Unlock Character: " + me);
        return characterLockedIcon.fox;
    }

    /// <summary>
    /// Locked birds show the lock panel; unlocked ones get no select marker. The bird is displayed
    /// either way.
    /// </summary>
    void Set(RescueBirdTheme myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (!StudioSingleton<UnlockManager>.Instance.IsUnlocked(myTheme))
        {
            lockObj.SetActive(true);
            lockDesc.Set(TextStrings.Get(rowIds.ID_LEVEL));
            if (StudioSingleton<UnlockManager>.HasInstance)
            {
                if (StudioSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap != null)
                {
                    if (StudioSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap.ContainsKey(myTheme))
                        lockDesc.Set(TextStrings.Get(rowIds.ID_LEVEL) + " " + StudioSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap[myTheme]);
                }
            }
        }
        StudioSingletonSafe<CharactersUI>.Instance.Show(myTheme);
	}

	void Set(EnemyTheme myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (!StudioSingleton<UnlockManager>.Instance.IsUnlocked(myTheme))
        {
            lockObj.SetActive(true);
            lockDesc.Set(TextStrings.Get(rowIds.ID_LEVEL));
            if (StudioSingleton<UnlockManager>.HasInstance)
            {
                if (StudioSingleton<UnlockManager>.Instance.dragonThemeUnlockMap != null)
                {
                    if (StudioSingleton<UnlockManager>.Instance.dragonThemeUnlockMap.ContainsKey(myTheme))
                        lockDesc.Set(TextStrings.Get(rowIds.ID_LEVEL) + " " + StudioSingleton<UnlockManager>.Instance.dragonThemeUnlockMap[myTheme]);
                }
            }
        }
        else
        {
            // The dragon that is currently applied gets the selected marker; other unlocked
            // dragons get the select marker.
            if (myTheme == StudioSingleton<BubbleThemeManager>.Instance.dragTheme)
                selectedObj.SetActive(true);
            else
                selectObj.SetActive(true);
        }

        StudioSingletonSafe<CharactersUI>.Instance.Show(myTheme);
    }

    /// <summary>
    /// Like birds, animals get only the lock panel when locked and are displayed either way.
    /// </summary>
    void Set(Animals myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (!StudioSingleton<UnlockManager>.Instance.IsUnlocked(myTheme))
        {
            lockObj.SetActive(true);
            lockDesc.Set(TextStrings.Get(rowIds.ID_LEVEL));
            if (StudioSingleton<UnlockManager>.HasInstance)
            {
                if (StudioSingleton<UnlockManager>.Instance.animalUnlockMap != null)
                {
                    if (StudioSingleton<UnlockManager>.Instance.animalUnlockMap.ContainsKey(myTheme))
                        lockDesc.Set(TextStrings.Get(rowIds.ID_LEVEL) + " " + StudioSingleton<UnlockManager>.Instance.animalUnlockMap[myTheme]);
                }
            }
        }

        StudioSingletonSafe<CharactersUI>.Instance.Show(myTheme);
    }

    /// <summary>
    /// Only characters and dragons can be applied; other tabs log an error. The Show call
    /// afterwards redraws the markers, so a dragon that was just applied now matches dragTheme and
    /// shows as selected.
    /// </summary>
    public void SelectClicked()
    {
        if (selectedTab == TabType.CHARACTER)
        {
            StudioSingleton<BubbleThemeManager>.Instance.SetTheme(characterOrder[index]);
        }
        else if (selectedTab == TabType.DRAGON)
        {
            StudioSingleton<BubbleThemeManager>.Instance.SetTheme(dragonOrder[index]);
        }
        else
        {
            StudioLog.Error("Unknown tab: " + selectedTab + " pressing select button");
        }

        Show();
    }

    /// <summary>
    /// Hides every theme view that CharactersUI is showing.
    /// </summary>
    public void Close()
    {
        StudioSingletonSafe<CharactersUI>.Instance.CloseAll();
    }
}
