/*
 * Debug buttons time writing 1000 random scores through plain PlayerPrefs, ObscuredPrefs or
 * LevelPlayerPrefs, and log the elapsed real time.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TestPlayerPrefs : MonoBehaviour
{
	void SavePlayerPrefs(bool secure=false){
		// Clears every stored preference first, including any game progress, so each run starts
		// from the same empty state.
		PlayerPrefs.DeleteAll ();
		float timeTaken = Time.realtimeSinceStartup;
		Debug.Log (secure+ " : "+Time.realtimeSinceStartup);
		for (int i = 0; i < 1000; i++) {
			if (secure) {
				ObscuredPrefs.SetInt ("sco"+i, Random.Range (1, 100));
			} else {
				PlayerPrefs.SetInt ("sco"+i, Random.Range (1, 100));
			}
		}
		// Real time since startup is used, so the measurement ignores the time scale.
		Debug.LogWarning (secure + " : "+ (Time.realtimeSinceStartup- timeTaken));
	}

	void SaveLevelPrefs(){
		PlayerPrefs.DeleteAll ();
		float timeTaken = Time.realtimeSinceStartup;
		Debug.Log ( " Level: " +Time.realtimeSinceStartup);
		for (int i = 0; i < 1000; i++) {
			LevelPlayerPrefs.SetScore (i, Random.Range (0, 100));
		}
		Debug.LogWarning (" Level: " + (Time.realtimeSinceStartup - timeTaken));
	}

    void OnGUI() {
        // The else-if chain handles at most one button per GUI event.
        if (GUI.Button (new Rect(10, 10, Screen.width / 8f, Screen.height / 14f), "Obscured")) {
			SavePlayerPrefs (true);
		} else if (GUI.Button (new Rect(200, 10, Screen.width / 8f, Screen.height / 14f), "PlayerPrefs")) {
			SavePlayerPrefs (false);
		} else if (GUI.Button (new Rect(400, 10, Screen.width / 8f, Screen.height / 14f), "Level")) {
			SaveLevelPrefs ();
		}
    }
}
