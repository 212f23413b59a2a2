/*
 * A button that opens the how-to-play panel with no close callback.
 */
using UnityEngine;
using Studio;

public class HowToPlayHelpButton : StudioButtonInteractable
{
    protected override void OnClick()
    {
        base.OnClick();
        HowToPlayHelp.Instance.Show();
    }
}
