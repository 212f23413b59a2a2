/*
 * Mirrors this object's active state onto two lists: enabling it activates toEnable and
 * deactivates toDisable, and disabling does the reverse. Null arrays and null entries are skipped.
 */
using UnityEngine;
using DG.Tweening;

public class ToggleObjects : MonoBehaviour {

	public GameObject[] toEnable;
	public GameObject[] toDisable;

	void OnEnable() {
		Set (true);
	}

	void OnDisable() {
		Set (false);
	}

	void Set(bool value) {

		if (toEnable != null) {
			foreach (GameObject go in toEnable) {
				if (go != null) {
					go.SetActive (value);
				}
			}
		}

		if (toDisable != null) {
			foreach (GameObject go in toDisable) {
				
				if (go != null) {

					// Deactivation waits for the TweenMe close animation, and the callback
					// rechecks go in case it was destroyed meanwhile.
					if (value && go.GetComponent<TweenMe> () != null) {
						go.GetComponent<TweenMe> ().Close (delegate { 
							if(go != null) {	
								go.SetActive (false); 
							}
						});
					} else {
						// Objects without a tween, or being turned back on, simply get the opposite
						// state.
						go.SetActive (!value);
					}
				}
			}
		}
	}

}
