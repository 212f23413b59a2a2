/*
 * Toggle button for the bonus-level notification setting. It shows the on or off sprite, reads the
 * stored setting when enabled (assuming on when no user setting exists), and writes the flipped
 * value back on click.
 */
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class BonusLevelNotificationToggleButton : StudioButtonInteractable
{
	public Sprite on;
	public Sprite off;

	public Image img;

	bool isOn;

	void Awake()
	{
		time = 0.3f;
		base.Awake();
		if(img == null)
		{
			img = GetComponent<UnityEngine.UI.Image>();
		}
	}

	void OnEnable()
	{
		base.OnEnable();
		isOn = true;

		if (StudioSetting.HasUserSetting)
			isOn = StudioSetting.Instance.userSetting.bonusLevelNotificationOn;
		SetSprite();
	}
	
	protected override void OnClick()
	{
		base.OnClick();

		isOn = !isOn;
		SetSprite();

		if (StudioSetting.HasUserSetting)
			StudioSetting.Instance.userSetting.bonusLevelNotificationOn = isOn;
	}

	void SetSprite()
	{
		img.sprite = isOn ? on : off;
	}
}
