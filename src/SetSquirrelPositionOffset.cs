/*
 * On enable, places the object's local Y between IPAD_DES and IPHONE_DES by the screen's
 * height-to-width ratio.
 */
using UnityEngine;

public class SetSquirrelPositionOffset : MonoBehaviour {

    public const float ipad = 1.333333f;
    public const float iphone = 1.666667f;
    public float IPAD_DES = -0.28f;
    public float IPHONE_DES = -0.5f;

    void OnEnable()
    {
        float ratio = ((float)Screen.height / (float)Screen.width);
        ratio = Mathf.Clamp(ratio, ipad, iphone);
        // A ratio of 1.5 gives (1.5 - 1.333) / (1.667 - 1.333) = 0.5, so with the default values
        // destY is -0.39.
        float ratioValue = ((ratio - ipad) / (iphone - ipad));
        float destY = Mathf.Lerp(IPAD_DES, IPHONE_DES, ratioValue);
        this.transform.localPosition = new Vector3(transform.localPosition.x, destY, transform.localPosition.z);
    }
}
