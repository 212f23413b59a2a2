/*
 * On Start, when the current language isn't English, replaces the sprite with nonEnglish on
 * whichever of SpriteRenderer or Image is present; English keeps the assigned sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLocalization : MonoBehaviour
{
    public Sprite nonEnglish;

    void Start()
    {
        if (!Studio.StudioSingleton<TextStrings>.Instance.IsEnglish())
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.sprite = nonEnglish;
            }

            Image img = GetComponent<Image>();
            if (img != null)
            {
                img.sprite = nonEnglish;
            }
        }
    }
}
