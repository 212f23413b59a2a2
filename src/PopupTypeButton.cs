/*
 * On click, after the base handling, opens the PopupCanvas popup of type myType at pivot with an
 * empty second argument; it does nothing when no PopupCanvas exists.
 */
using UnityEngine;
using Studio;
using Candlelight;
using DG.Tweening;

public class PopupTypeButton : StudioButtonInteractable {

	public PopupCanvas.PopupType myType;
	public StudioPivot pivot;

	protected override void OnClick ()
	{
		base.OnClick ();

		if (StudioSingletonSafe<PopupCanvas>.HasInstance) {
            PopupCanvas.PopupType t = myType;
            StudioPivot p = pivot;
            StudioSingletonSafe<PopupCanvas>.Instance.Show (t, string.Empty, p);
        }
	}

}
