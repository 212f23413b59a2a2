/*
 * A button that opens the help screen at the tab chosen on it in the inspector.
 */
using UnityEngine;
using Studio;

public class HelpScreenUIButton : StudioButtonInteractable
{
    public HelpScreenUI.TabType tab;

    protected override void OnClick()
    {
        base.OnClick();
        HelpScreenUI.Instance.Show(tab);
    }
}
