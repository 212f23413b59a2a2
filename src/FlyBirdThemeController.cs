/*
 * Holds a global animal theme. SelectRandomTheme picks it at random from the animals that are both
 * fly birds and unlocked. It stays None until that runs; FlyingBird falls back to it when there is
 * no newly unlocked animal.
 */
using System.Collections.Generic;

using System;

using UnityEngine;
using UnityEngine.UI;

using Studio;
using Studio.Constants;


public static class FlyBirdThemeController
{
    public static Animals SELECTED_ANIMAL_THEME = Animals.None;

    public static void SelectRandomTheme()
    {
        var list = new List<Animals>();
        foreach (Animals animal in Enum.GetValues(typeof(Animals)))
        {
            if (animal.IsFlyBird() && UnlockManager.Instance.IsUnlocked(animal))
            {
                list.Add(animal);
            }
        }
        SELECTED_ANIMAL_THEME = StudioRandom.pickRandom(list);
    }
}
