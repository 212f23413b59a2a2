/*
 * A singleton showing one display item at a time for a baby bird, player character, dragon or
 * animal theme. Awake collects the items from its children, and each Show overload hides all of
 * them, then shows the first item whose theme matches, or logs an error when none does.
 */
using UnityEngine;
using Studio;

public class CharactersUI : StudioSingletonSafe<CharactersUI>
{
    public BabyBirdThemeDisplayItem[] myBabyBirds;
    public CharacterThemeDisplayItem[] mycharacters;
    public DragonThemeDisplayItem[] myDragons;
    public AnimalItem[] myAnimals;
    public RandomCharacterThemeDisplay randomChar;


    void Awake()
    {
        // The searches include inactive children and replace any arrays assigned in the inspector.
        base.Awake();
        myBabyBirds = GetComponentsInChildren<BabyBirdThemeDisplayItem>(true);
        mycharacters = GetComponentsInChildren<CharacterThemeDisplayItem>(true);
        myDragons = GetComponentsInChildren<DragonThemeDisplayItem>(true);
        myAnimals = GetComponentsInChildren<AnimalItem>(true);
        // Everything starts hidden.
        CloseAll();
    }

    public void CloseAll()
    {
        // randomChar is not collected in Awake, so it must be assigned in the inspector before
        // CloseAll runs.
        randomChar.gameObject.SetActive(false);
        foreach (var item in myBabyBirds)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in mycharacters)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in myDragons)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in myAnimals)
        {
            item.gameObject.SetActive(false);
        }
    }

    public void Show(RescueBirdTheme me)
    {
        CloseAll();
        // Only the first match is shown; a later item with the same theme stays hidden.
        foreach (var item in myBabyBirds)
        {
            if(item != null)
                if (item.me == me)
                {
                    item.gameObject.SetActive(true);
                    return;
                }
        }
        StudioLog.Error("No char found: " + me.ToString());
    }

    public void Show(CharacterTheme me, bool isThemeUI = false)
    {
        CloseAll();
        // The Random theme shows no single item. It hands the whole character list to the random
        // display instead.
        if(me == CharacterTheme.Random)
        {
            randomChar.Refresh(mycharacters);
            return;
        }
        foreach (var item in mycharacters)
        {
            if (item != null)
                if (item.me == me)
                {
                    // Player characters show through their own Show, which takes the theme-UI
                    // flag, rather than a plain SetActive.
                    item.Show(isThemeUI);
                    return;
                }
        }
        StudioLog.Error("No char found: " + me.ToString());
    }

    public void Show(EnemyTheme me)
    {
        CloseAll();
        foreach (var item in myDragons)
        {
            if (item != null)
                if (item.me == me)
                {
                    item.gameObject.SetActive(true);
                    return;
                }
        }
        StudioLog.Error("No char found: " + me.ToString());
    }

    public void Show(Animals me)
    {
        CloseAll();
        foreach (var item in myAnimals)
        {
            if (item != null)
                if (item.me == me)
                {
                    item.gameObject.SetActive(true);
                    return;
                }
        }
        StudioLog.Error("No char found: " + me.ToString());
    }


}
