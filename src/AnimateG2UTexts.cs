/*
 * Types out a cycle of localized strings. Each row's text grows one character at a time, stays for
 * 2.5 seconds and is erased over 0.5 seconds; then the next row is typed, wrapping back to the
 * first. All tweens live on this gameObject and are cancelled on disable.
 */
using UnityEngine;
using Studio;
using Google2u;
using UnityEngine.Events;
using System;

public class AnimateG2UTexts : StudioText {
    public bool startRandomIndex = false;
    public Localization.rowIds[] rowIds;
    private int selectedIndex = 0;
    void OnEnable () {
        Set (string.Empty);
        selectedIndex = 0;
        if (startRandomIndex) {
            selectedIndex = UnityEngine.Random.Range (0, rowIds.Length);
        }
        LeanTween.delayedCall (gameObject, 0.25f, ()=>Set ());
    }
    private void Clear () {
        // A destroyed Unity object compares equal to null, so tween callbacks that arrive after
        // destruction do nothing.
        if (this == null) {
            return;
        }
        TweenLength (Get (), 0, 0.5f, () => {
            selectedIndex = (selectedIndex + 1) % rowIds.Length;
            Set ();
        });
    }
    private void Set () {
        if (this == null) {
            return;
        }
        string value = TextStrings.Get (rowIds[Mathf.Clamp (selectedIndex, 0, rowIds.Length - 1)]);
        // Typing takes 0.5 seconds plus a tenth of a second per character, capped at 2 seconds: 12
        // characters take 0.5 + 1.2 = 1.7 seconds.
        TweenLength (value, value.Length, 0.5f + Mathf.Min (1.5f, value.Length / 10f), () => {
            LeanTween.delayedCall (gameObject, 2.5f, () => Clear ());
        });
    }
    private void TweenLength (string value, int to, float time, System.Action onComplete) {
        int from = Get ().Length;
        LeanTween.value (gameObject,
            (float len) => {
                if (this == null) {
                    return;
                }
                // The tweened float is truncated, and when erasing, value is the current text, so
                // every step shows a prefix of it.
                int length = (int) len;
                if (length > 0) {
                    if (length <= value.Length) {
                        Set (value.Substring (0, length));
                    }
                }
                else {
                    Set (string.Empty);
                }
            },
            from, to, time)
            .setOnComplete (() => {
                if (this == null) {
                    return;
                }
                onComplete ();
            });
    }
    void OnDisable () {
        LeanTween.cancel (gameObject);
    }
}
