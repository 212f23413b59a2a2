/*
 * Each update, enables the Animation only while the active quest is completed but not yet awarded
 * and quests are unlocked. When the animation stops, the transform's scale and rotation are put
 * back to identity so it does not stay mid-pose.
 */
using UnityEngine;
using Studio;
[RequireComponent(typeof(Animation))]
public class QuestWiggleAnimator : StudioUpdater {


    Animation anim;
    private bool isAnimating;

    // Use this for initialization
    void Awake () {
        anim = GetComponent<Animation>();
        anim.enabled = false;
        isAnimating = false;
    }

    protected override void StudioUpdate()
    {
        base.StudioUpdate ();

        isAnimating = StudioQuestManager.Instance.ActiveQuest.IsCompleted() && !StudioQuestManager.Instance.ActiveQuest.IsAwarded && UnlockManager.Instance.MaxLevelUnlocked >= UnlockManager.QuestUnlockLevel;
        // It acts only when the state changes, so the reset runs once per stop rather than on
        // every update.
        if (isAnimating != anim.enabled) {
            anim.enabled = isAnimating;
            if (isAnimating == false) {
                anim.transform.localScale = Vector3.one;
                anim.transform.rotation = Quaternion.Euler(Vector3.zero);
            }
        }
    }
}
