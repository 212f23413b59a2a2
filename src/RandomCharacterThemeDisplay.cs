/*
 * Cycles the unlocked character themes on ThemeUI, switching every DELTA_SWITCH seconds from
 * StudioUpdate. Refresh() rebuilds the theme list, skipping value 0 and Random, loads each
 * unlocked theme's skeleton data and restarts from the first theme. With a single theme it shows
 * that one directly, because Toggle never cycles fewer than two. The array overload instead
 * collects unlocked, specific display items and activates the object; those items are hidden again
 * on disable.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Studio;

public class RandomCharacterThemeDisplay : StudioUpdater
{
    bool isFirst;
    private const float DELTA_SWITCH = 2f;

    private List<CharacterTheme> displayCharacters = new List<CharacterTheme>();
    private List<CharacterThemeDisplayItem> displayItems = new List<CharacterThemeDisplayItem>();

    private int index = 0;

    /// <summary>
    /// Starting more than DELTA_SWITCH in the past makes the first update switch at once.
    /// </summary>
    private float lastSwitch = -(DELTA_SWITCH + 1);

    public void Refresh(CharacterThemeDisplayItem[] mycharacters)
    {
        displayItems.Clear();
        foreach (var item in mycharacters)
        {
            if (item != null && UnlockManager.Instance.IsUnlocked(item.me) && item.me.IsSpecific())
            {
                item.SetCharacterPositionAndScale(true);
                displayItems.Add(item);
            }
        }
        index = 0;
        isFirst = true;
        gameObject.SetActive(true);
    }

    public void Refresh()
    {
        displayCharacters.Clear();
        foreach (CharacterTheme theme in Enum.GetValues(typeof(CharacterTheme)))
        {
            if (((int)theme) == 0 || theme == CharacterTheme.Random)
            {
                continue;
            }
            if (UnlockManager.Instance.IsUnlocked(theme))
            {
                SpineLoader.Instance.GetSkeletonData(theme);
                displayCharacters.Add(theme);
            }
        }

        if (displayCharacters.Count == 1)
        {
            //If only one character , we have to manually show it.
            ThemeUI.Instance.SetUnlockedCharacter(displayCharacters[0], true);
        }

        index = 0;
        isFirst = true;
        gameObject.SetActive(true);
    }

    void OnDisable()
    {
        base.OnDisable();
        for (int i = 0; i < displayItems.Count; i++)
        {
            displayItems[i].gameObject.SetActive(false);
        }
    }

    protected override void StudioUpdate()
    {
        base.StudioUpdate();
        if (Time.time - lastSwitch > DELTA_SWITCH)
        {
            Toggle();
        }
    }

    private void Toggle()
    {
        if (this == null || displayCharacters.Count <= 1)
        {
            return;
        }

        lastSwitch = Time.time;

        // The second argument is true only for the first theme shown after a Refresh; with three
        // themes the calls go 0 (true), 1, 2, 0 and so on, all false after the first.
        ThemeUI.Instance.SetUnlockedCharacter(displayCharacters[index], isFirst && index == 0);
        // The modulo wraps the index, so with three themes it runs 0, 1, 2, 0.
        index = (index + 1) % displayCharacters.Count;

        if (isFirst)
        {
            isFirst = false;
        }

    }

}
