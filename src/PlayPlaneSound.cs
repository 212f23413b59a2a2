/*
 * Calls BaseManager's PlaneOpen 0.1 seconds after the object is enabled and PlaneClose when it is
 * disabled. The flags make sure a close is sent only after an open actually went out, and each at
 * most once per enable.
 */
using UnityEngine;
using Studio;
public class PlayPlaneSound : MonoBehaviour {
    private bool canPlayOpen;
    private bool canPlayClose;
    private int? tweenId;
    void OnEnable() {
        canPlayOpen = true;
        // The delayed call's id is kept so OnDisable can cancel an open that has not fired yet.
        tweenId = LeanTween.delayedCall (gameObject, 0.1f, PlayPlaneOpen).id;
    }

    void PlayPlaneOpen () {
        if (BaseManager.HasInstance && canPlayOpen) {
            canPlayOpen = false;
            BaseManager.Instance.PlaneOpen();
            canPlayClose = true;
        }
    }

    void OnDisable()
    {
        if (tweenId.HasValue)
        {
            LeanTween.cancel(tweenId.Value);
        }
        if (BaseManager.HasInstance && canPlayClose) {
            canPlayClose = false;
            BaseManager.Instance.PlaneClose();
        }
    }
}
