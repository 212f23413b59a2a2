using System.Collections.Generic;

using System;

using UnityEngine;
using UnityEngine.UI;

using Studio;
using Studio.Constants;


public static class FlyBirdThemeController
{
    public static Animals SELECTED_ANIMAL_THEME = Animals.None;

    /// <summary>
    /// Picks from animals that are both fly birds and unlocked. The result depends on StudioRandom
    /// when the list is empty.
    /// </summary>
    public static void SelectRandomTheme()
    {
        var list = new List<Animals>();
        foreach (Animals as_ in Enum.GetValues(typeof(Animals)))
        {
            if (as_.IsFlyBird() && UnlockManager.Instance.IsUnlocked(as_))
            {
                list.Add(as_);
            }
        }
        SELECTED_ANIMAL_THEME = StudioRandom.pickRandom(list);
    }
}
