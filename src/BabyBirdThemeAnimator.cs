/*
 * Builds a theme suffix from the scene's selected baby bird, falling back to the purple fly-away
 * theme when there is no manager or the selection is None. OnEnable calls Refresh.
 */
using UnityEngine;
using Studio;

[System.Obsolete("Not using")]
public class BabyBirdThemeAnimator : MonoBehaviour {
    void OnEnable () {
        Refresh ();
    }
    string GetThemeSuffix () {
        if (StudioSingletonScene<LevelCharacterManager>.HasInstance && StudioSingletonScene<LevelCharacterManager>.Instance.selectedBabyBird.me !=
            RescueBirdTheme.None) {
            return StudioSingletonScene<LevelCharacterManager>.Instance.selectedBabyBird.me.ToString ();
        }
        return RescueBirdTheme.FlyAway_Bird_Purple.ToString ();
    }
    void Refresh () {
    }
}
