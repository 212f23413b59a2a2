/*
 * Keeps an image showing the icon of the chosen character theme. It refreshes on enable and on
 * each theme change while enabled.
 */
using UnityEngine;
using Studio;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CharacterThemeIcon : MonoBehaviour
{
    Image iconImg;

    void Awake()
    {
        iconImg = GetComponent<Image>();
    }

    void OnEnable()
    {
        UpdateCharacterIcon();
        BubbleThemeManager.ThemeChanged -= UpdateCharacterIcon;
        BubbleThemeManager.ThemeChanged += UpdateCharacterIcon;
    }

    void OnDisable()
    {
        BubbleThemeManager.ThemeChanged -= UpdateCharacterIcon;
    }

    void UpdateCharacterIcon()
    {
        var enumChar = BubbleThemeManager.Instance.charTheme;
        // For the Random theme, a random unlocked character is picked on each refresh, so the icon
        // can differ between refreshes.
        if (enumChar == CharacterTheme.Random)
        {
            iconImg.sprite = SpriteLoader.Instance.GetCharacterIcon(UnlockManager.Instance.GetRandomUnlockedCharacter());
        }
        else
        {
            iconImg.sprite = SpriteLoader.Instance.GetCharacterIcon(enumChar);
        }
    }
}
