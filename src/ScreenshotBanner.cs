/*
 * Each time it is enabled, sets its Image to the plain sprite when IsAmazonUndergroundRuntime
 * reports true and plain is assigned, and otherwise to a random badge.
 */
using UnityEngine;
using Studio;
using UnityEngine.UI;

/// <summary>
/// For developers for screenshots to publish on stores!
/// </summary>
[RequireComponent(typeof(Image))]
public class ScreenshotBanner : MonoBehaviour {
    public Sprite plain;
    public Sprite[] badges;
    Image img;
    void Awake()
    {
        img = GetComponent<Image>();
    }

    void OnEnable() {
        if (StudioLibSetting.IsAmazonUndergroundRuntime() && plain!=null)
        {
            img.sprite = plain;
        }
        else
        {
            img.sprite = StudioRandom.pickRandom(badges);
        }
    }
}
