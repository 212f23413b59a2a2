/*
 * A button that clears the level select flag for showing the play dialog.
 */
using Studio;

public class CancelAutoPlayButton : StudioButtonInteractable
{
    protected override void OnClick()
    {
        base.OnClick();
        LevelSelectController.needShowPlayDialog = false;
    }
}
