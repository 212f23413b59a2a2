/*
 * Makes a UI element invisible in the editor outside play mode while keeping it visible in play
 * mode and in builds. The CanvasGroup's alpha is set when the object is enabled and reset to 1
 * when it is disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(CanvasGroup))]
public class HideInEditor : MonoBehaviour
{
    CanvasGroup cg;

    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
    }

    void OnEnable()
    {
        cg.alpha = IsShow() ? 1 : 0;
    }

    void OnDisable()
    {
        cg.alpha = 1;
    }

    bool IsShow()
    {
        // True in play mode, and always true in a built player, where isEditor is false.
        return Application.isPlaying || !Application.isEditor;
    }
}
