/*
 * A button that opens the diamond shop popup when a popup canvas instance exists.
 */
using Studio;
using System;

[Obsolete("to deprecate")]
public class BuyDiamondButton : StudioButtonInteractable
{
    protected override void OnClick()
    {
        base.OnClick();

        if (PopupCanvas.HasInstance)
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP);
    }
}
