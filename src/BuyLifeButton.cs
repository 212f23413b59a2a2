/*
 * A button that opens the life shop popup, passing its pivot so the popup can anchor at that side.
 */
using UnityEngine;
using Studio;

public class BuyLifeButton : StudioButtonInteractable
{
    public StudioPivot pivot;

    protected override void OnClick()
    {
        base.OnClick();

        if (PopupCanvas.HasInstance)
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.LIFE_SHOP, string.Empty, pivot);
    }

}
