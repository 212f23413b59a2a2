/*
 * On Start, caches the total stars and highest unlocked level and shows them as stars over three
 * per level, such as 45/60; TotalStarButton reads both fields.
 */
using UnityEngine;
using Studio;
using Candlelight;
using Elvomex;
using DG.Tweening;

public class TotalStarsCounter : StudioText {

    public int totalStars;
    public int totalLevels;

    void Start () {

        totalStars = LevelPlayerPrefs.GetTotalStars();
        totalLevels = LevelPlayerPrefs.GetMaxUnlockedLevel();

        Set(totalStars + "/" + (3 * totalLevels).ToString());
	}
	
}
