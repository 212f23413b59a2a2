/*
 * A button that flips the user's life notification setting and shows the matching on or off
 * sprite.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class LifeNotificationToggleButton :StudioButtonInteractable
{
    public Sprite on;
    public Sprite off;
    public Image img;

    bool isOn = false;

    private void Awake()
    {
        time = 0.3f;
        base.Awake();
        if (img == null)
            img = GetComponent<Image>();
    }

    private void OnEnable()
    {
        base.OnEnable();
        // Defaults to on when no user setting exists, so the sprite still shows a state.
        isOn = true;
        if (StudioSetting.HasUserSetting)
        {
            isOn = StudioSetting.Instance.userSetting.lifeNotificationOn;
        }
        SetSprite();
    }

    protected override void OnClick()
    {
        base.OnClick();
        isOn = !isOn;
        SetSprite();

        // Guarded like the read in OnEnable.
        if (StudioSetting.HasUserSetting)
            StudioSetting.Instance.userSetting.lifeNotificationOn = isOn;
    }

    /// <summary>
    /// img is taken from this GameObject in Awake when not assigned, so that object must carry an
    /// Image if the field is left empty.
    /// </summary>
    void SetSprite()
    {
        img.sprite = isOn ? on : off;
    }
}
