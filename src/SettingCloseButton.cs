/*
 * Closes the settings panel, first unpausing the game when a GameSceneController exists.
 */
using UnityEngine;
using Studio;

public class SettingCloseButton : StudioEscapeButton {
    public PlaneTweener myTweener;
    protected override void OnClick() {
        base.OnClick();
        if (StudioSingletonScene<GameSceneController>.HasInstance) {
            StudioSingletonScene<GameSceneController>.Instance.PauseGame(false);
        }
        myTweener.Close();
    }
}
