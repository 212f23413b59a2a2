/*
 * On enable, counts the text up from 0 to the integer it currently shows, and skips text that
 * isn't a positive integer.
 */
using UnityEngine;
using Studio;
using DG.Tweening;

public class TweenNumber : StudioText {

    void OnEnable()
    {
        int target = 0;
        if (int.TryParse(Get(), out target) && target > 0)
        {
            LeanTween.value(gameObject, (float val) =>
            {
                Set(((int)val).ToString());
            }, 0, target, GetTweenTime(target));
        }
    }

    float GetTweenTime(int value)
    {
        // The duration is value / 7000 s clamped to 2-4 s: 7000 gives 2, 21000 gives 3, and 35000
        // or more gives 4.
        return Mathf.Min(4f, Mathf.Max(2f, value / 7000f));
    }
}
