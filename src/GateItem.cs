/*
 * Gate marker for one map region. SetMyIndex places a closed gate wall when this index is the
 * first locked region or the region being unlocked, and labels the wall with its unlock level. For
 * the region being unlocked, it gives ShowAdPopup a callback that plays the wall's opening
 * animation. When the animation listener reports index 0, the gate hides itself and invokes the
 * action ShowAdPopup returned. The component also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using Google2u;
using Studio;
using DG.Tweening;
using System;

[ExecuteInEditMode]
public class GateItem : MonoBehaviour {

	public int myIndex;
	public bool showNow;
    private Action onUnlock;

	public void SetMyIndex(int index)
	{
		myIndex = index;

		SetClosedGateWall();
	}
   
	void SetClosedGateWall()
	{
		if (UnlockManager.Instance.GetFirstLockedGateRegion() == myIndex || UnlockManager.Instance.GetUnlockingGateRegion() == myIndex){
			var newGate = Instantiate(StudioSingletonSafe<SpriteLoader>.Instance.effects.gateWall);
			newGate.transform.SetParent(transform, false); 
			newGate.SetActive(true);

			var text = GetComponentInChildren<TMPro.TextMeshPro>();
			if (text != null){
				// Each region covers 20 levels, so index 2 shows 60. When that value equals
				// MAXLEVEL, the coming-soon text and the badge at the third child show instead.
				var level = (myIndex + 1) * 20;
				var unlockText = TextStrings.GetFmt(Localization.rowIds.ID_WORLD_UNLOCK, (myIndex + 1) * 20);
				unlockText = TextStrings.IsRTL ? StudioExtensions.ValidateRTL(unlockText) : unlockText;
				text.text = level == LevelSelectController.MAXLEVEL ? TextStrings.Get(Localization.rowIds.ID_COMING_SOON) : unlockText;
				text.isRightToLeftText = TextStrings.IsRTL;
				transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(level == LevelSelectController.MAXLEVEL);
			}

			if (UnlockManager.Instance.AmUnlocking(myIndex)){
				// Keeps the action ShowAdPopup returns; it runs only after the gate animation
				// ends.
				onUnlock = StudioSingletonScene<ShowAdPopup>.Instance.SetUnlockingFunction(delegate
				{
					StartCoroutine(OpenGateWall(newGate));
				});
			}
		}
	}

	IEnumerator OpenGateWall(GameObject gateWall)
    {
		// The end handler is attached before the wait, so the end event can't be missed.
		gateWall.GetComponentInChildren<AnimationEventListener>().onAnimationEnd = OpenGate;

		yield return new WaitForSeconds(1);

		var animators = gateWall.GetComponentsInChildren<Animator>();

		// Needs at least two Animators in child order: the first gets the trigger and the second
		// starts once enabled.
		animators[0].SetTrigger("openGate");
		animators[1].enabled = true;
    }

	public void OpenGate(int animIndex)
	{
		if(animIndex == 0)
		{
			gameObject.SetActive(false);
            if (onUnlock != null)
                onUnlock();
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
		// Turns scrolling back on whenever the gate is disabled, which includes OpenGate hiding
		// it.
		TouchScroller.Enabled = true;
	}
}
