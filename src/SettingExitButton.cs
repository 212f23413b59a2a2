/*
 * Exit button in settings whose icon and label depend on the scene. In a game scene it shows the
 * first icon and a quit label, and a click quits to home. In other scenes it shows the second icon
 * and a back label, and on the map a click shows the level loading effect.
 */
using Studio;
using UnityEngine;
using Constants = Studio.Constants;

public class SettingExitButton : StudioButtonInteractable {
    [SerializeField]
    private StudioText buttonText;
    [SerializeField]
    private GameObject[] icons;

    void OnEnable()
    {
        base.OnEnable();
        if (Constants.Levels.IsGame())
        {
            // icons must hold at least two entries: index 0 is the game-scene icon and index 1 the
            // other one.
            icons[0].SetActive(true);
            icons[1].SetActive(false);
            buttonText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_QUIT_GAME));
        }
        else
        {
            icons[0].SetActive(false);
            icons[1].SetActive(true);
            buttonText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_BACK));
        }
    }

    protected override void OnClick() {
        base.OnClick();
        if (Constants.Levels.IsMap()) {
            StudioSingletonSafe<SELDAVEXLoading>.Instance.ShowLevelLoadingEffect(3);
        }
        else if (Constants.Levels.IsGame()) {
            if (StudioSingletonScene<GameSceneController>.HasInstance) {
                StudioSingletonScene<GameSceneController>.Instance.QuitAndGoHome();
            }
        }
        else {
            // Any other scene only logs an error.
            Debug.LogError("ExitButtonPressed nowhere?");
        }
    }
}
