/*
 * On enable, places the RectTransform between its iPad and iPhone anchored positions, blended by
 * StudioUILib.GetMyLerpResolution: a factor of 0 gives ipadPos and 1 gives iphonePos. It also runs
 * in edit mode.
 */
using UnityEngine;
using Studio;

[ExecuteInEditMode]
public class ResolutionPositioner : MonoBehaviour
{
    [SerializeField]
    Vector2 iphonePos;
    [SerializeField]
    Vector2 ipadPos;
    RectTransform element;

    void Awake()
    {
        if (element == null)
        {
            element = GetComponent<RectTransform>();
        }
    }

    void OnEnable()
    {
        Check();
    }

    private void Check()
    {
        // Vector2.Lerp clamps the factor, so values outside 0–1 land exactly on one of the two
        // positions.
        element.anchoredPosition = Vector2.Lerp(ipadPos, iphonePos, StudioUILib.GetMyLerpResolution(false));
    }
}
