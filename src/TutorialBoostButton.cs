/*
 * On click, forwards its boost type and transform to the boost dialog, but only when the boost is
 * unlocked and a dialog instance exists.
 */
using UnityEngine;
using Studio;

public class TutorialBoostButton : StudioButtonInteractable
{
	[SerializeField] BoostType myBoost;
	
	protected override void OnClick()
	{
		base.OnClick();
		
		if(UnlockManager.Instance.IsUnlocked(myBoost) && BoostDialogUI.HasInstance)
		{
			
			BoostDialogUI.Instance.BoostButtonPressed(myBoost, transform);
		}
		
		
	}
	
}
