/*
 * On click, asks the scene's GameSceneController to quit and restart the level using a life, if a
 * controller exists.
 */
using UnityEngine;
using Studio;

public class RestartLevelButton : StudioButtonInteractable {
    protected override void OnClick()
    {
        base.OnClick();
        if (!StudioSingletonScene<GameSceneController>.HasInstance) { return; }
        StudioSingletonScene<GameSceneController>.Instance.QuitAndRestartGameUsingLife();
    }
}
