/*
 * Each LateUpdate it would swap the sprite on this object's Image and SpriteRenderer for a theme
 * sprite. GetBabyBirdThemeSprite returns null, though, so neither sprite changes.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;
 
[System.Obsolete("Not using BubbleThemeItem.GetBabyBirdThemeSprite returns null")]
public class BubbleThemeItem : MonoBehaviour
{
    Image img;
    SpriteRenderer sr;
    /// <summary>
    /// Either component may be missing; a missing one stays null and is skipped in LateUpdate.
    /// </summary>
    void Awake()
    {
        img = GetComponent<Image>();
        sr = GetComponent<SpriteRenderer>();
    }
 
    void LateUpdate()
    {
        if (img != null && img.sprite != null)
        {
            var tmp = GetSprite(img.sprite);
            if (tmp != null)
            {
                img.sprite = tmp;
            }
        }
 
        if(sr!= null && sr.sprite != null)
        {
            var tmp = GetSprite(sr.sprite);
            if (tmp != null)
            {
                sr.sprite = tmp;
            }
        }
    }
 
    private Sprite GetSprite(Sprite currentSprite)
    {        
        return GetBabyBirdThemeSprite(currentSprite);
    }
 
    public Sprite GetBabyBirdThemeSprite(Sprite currentSprite)
    {        
        return null;
    }
}
