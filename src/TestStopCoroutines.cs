/*
 * Each enable starts up to 200 endless coroutines that log every frame with the enable count, and
 * disabling the component stops them all.
 */
using System.Collections;
using System.Collections.Generic;
using Studio;
using UnityEngine;

public class TestStopCoroutines : MonoBehaviour
{
int startNum;

    void OnDisable() {
		Debug.LogWarning ("--- Stopping All ----");
		StopAllCoroutines ();
	}

	void OnEnable() {
		Debug.LogWarning ("--- Starting All ----");
		// startNum shows which enable cycle a log line came from, so it reveals whether coroutines
		// from an earlier cycle survived a disable.
		startNum++;
		for (int i = 0; i < 100; i++) {
			if (StudioRandom.getRandomWeightageBool (80)) {
				StartCoroutine (Cor1 ());
			} 
			if (StudioRandom.getRandomWeightageBool (65)) {
				StartCoroutine (Cor2 ());
			}
		}
	}

	IEnumerator Cor1() {
		Debug.LogWarning ("-- Started Cor1 ---");
		while (true) {
			Debug.Log (startNum+ " --- Cor 1 ----");
			yield return null;
		}
	}

	IEnumerator Cor2() {
		Debug.LogWarning ("-- Started Cor2 ---");
		while (true) {
			Debug.Log (startNum+ " --- Cor 2 ----");
			yield return null;
		}
	}
}
