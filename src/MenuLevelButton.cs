/*
 * After the base click handling, loads the scene at build index 3 asynchronously.
 */
using UnityEngine;
using Studio;

public class MenuLevelButton :StudioButtonInteractable
{
    private const int LEVEL_SCENE_INDEX = 3;

    protected override void OnClick()
    {
        base.OnClick();
        StudioSceneManager.LoadSceneAsync(LEVEL_SCENE_INDEX);
    }
}
