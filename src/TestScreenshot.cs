/*
 * A debug "Photo" button in the bottom-right corner toggles the photo panel: it closes the panel
 * if the panel's tweener object is active in the hierarchy, and otherwise shows it.
 */
using UnityEngine;
using Studio;


public class TestScreenshot : MonoBehaviour {

	void SharePhoto() {
		if (StudioSingletonSafe<PhotoUI>.Instance.myTweener.gameObject.activeInHierarchy ) {
			StudioSingletonSafe<PhotoUI>.Instance.Close ();
		} else {
			StudioSingletonSafe<PhotoUI>.Instance.Show (true);
		}
	}

	void OnGUI() {
		int buttonWidth = (Screen.width / 8);
		int buttonHeight = (Screen.width / 15);
		if (GUI.Button (new Rect(Screen.width- buttonWidth- 40, Screen.height- buttonHeight- 10, buttonWidth, buttonHeight), "Photo")) {
			SharePhoto ();
		}
	}
}
