/*
 * Sets this icon's scale and height by FacebookManager's login state, checking on every enable and
 * on each OnLogin event.
 */
using UnityEngine;
using Studio;

public class SetMapIconScale : MonoBehaviour {
    private const float FB_OFFSET = 0.24f;
    private const float NON_FB_OFFSET = 0.4f;
    private const float FB_SCALE = 0.27f;
    private const float NON_FB_SCALE = 0.34f;

    void OnEnable()
    {
        Check();
    }

    void Awake()
    {
        // Removing before adding keeps a single subscription; OnDestroy unsubscribes so the static
        // event stops calling a destroyed object.
        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;
    }

    void OnDestroy()
    {
        FacebookManager.OnLogin -= Check;
    }

    private void Check()
    {
        transform.localScale = (StudioSingleton<FacebookManager>.Instance.IsLoggedIn ? FB_SCALE : NON_FB_SCALE) * Vector3.one;
        transform.localPosition = new Vector3(0, StudioSingleton<FacebookManager>.Instance.IsLoggedIn ? FB_OFFSET : NON_FB_OFFSET, 0);
    }
}
