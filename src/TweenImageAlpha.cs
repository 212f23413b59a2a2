/*
 * Each time it is enabled, sets the image to black and fades its alpha to zero over three seconds
 * in scaled time.
 */
using Candlelight;
using UnityEngine;
using DG.Tweening;
using Elvomex;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class TweenImageAlpha : MonoBehaviour {

	UnityEngine.UI.Image img;

	void Awake() {
		img = GetComponent<UnityEngine.UI.Image> ();
	}

	void OnEnable() {

		img.color = new Color (0f,0f,0f,255f);

		img.CrossFadeAlpha (0f, 3f, false);
	}

	void Update () {

	}

}
