/*
 * Shows the sprites at resourcePath plus each file name in turn as the Image's override sprite,
 * one every half second of real time, so it keeps going when the time scale is zero. It starts
 * only when both path and names are set, and each enable begins again from the first name.
 */
using UnityEngine;
using System.Collections;
using Studio;
using UnityEngine.UI;

public class AnimatedResourceImages : MonoBehaviour {
    public string resourcePath;
    public string[] fileNames;
    private Image myImg;
    void Awake () {
        myImg = GetComponent<Image> ();
    }
    void OnEnable () {
        if (!string.IsNullOrEmpty (resourcePath) && fileNames != null && fileNames.Length > 0) {
            StartCoroutine (Animate ());
        }
    }
    void OnDisable () {
        StopAllCoroutines ();
    }
    private IEnumerator Animate () {
        int i = 0;
        float lastTime = Time.realtimeSinceStartup;
        while (true) {
            myImg.overrideSprite = StudioSingleton<ResourceLoader>.Instance.GetSprite (resourcePath + fileNames[i]);
            while (Time.realtimeSinceStartup - lastTime < 0.5f) {
                yield return null;
            }
            lastTime = Time.realtimeSinceStartup;
            i = (i + 1) % fileNames.Length;
        }
    }
}
