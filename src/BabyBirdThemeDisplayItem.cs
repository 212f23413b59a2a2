/*
 * Hides a bird display item when it must be unlocked and isn't, shows a lock marker while the bird
 * is locked, and can loop random animations until the item is disabled.
 */
using UnityEngine;
using Studio;

public class BabyBirdThemeDisplayItem : MonoBehaviour {

	public RescueBirdTheme me;
    public bool unlockedOnly;
    public GameObject lockOnlyObj;

	public bool playDisplayAnim;

	void OnEnable() {
		if (!AppConfig.TEST && unlockedOnly) {
			if (!StudioSingleton<UnlockManager>.Instance.IsUnlocked (me)) {
				gameObject.SetActive (false);
		   }
        }
        if(lockOnlyObj != null)
        {
            lockOnlyObj.SetActive(!StudioSingleton<UnlockManager>.Instance.IsUnlocked(me));
        }

		if (playDisplayAnim && gameObject.activeSelf) {
			PlayRandomAnim ();
		}
	}

	void OnDisable() {
		CancelInvoke ();
	}

	void PlayRandomAnim() {
		GetComponent<Animator> ().Play (StudioRandom.pickRandom ("Idle", "Happy", "Sad", "Fly_Down"));
		// Reschedules itself every 3 to 10 seconds, and the CancelInvoke in OnDisable ends the
		// loop.
		Invoke ("PlayRandomAnim", UnityEngine.Random.Range (3f, 10f));
	}
}
