/*
 * Toggle button for the spin-notification setting that shows the on or off sprite. OnEnable
 * reloads the state from user settings, or defaults to on when none exist. Each click flips the
 * state and writes it back.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;

public class SpinWheelNotificationToggleButton : StudioButtonInteractable
{
	public Sprite on;

	public Sprite off;

	public Image img;

	bool isOn;

	void Awake()
	{
		time = 0.3f;
		base.Awake();
		if (img == null)
			img = GetComponent<Image>();
	}

	void OnEnable()
	{
		base.OnEnable();

		isOn = true;

		if (StudioSetting.HasUserSetting)
			isOn = StudioSetting.Instance.userSetting.spinNotificationOn;

		SetSprite();
	}

	protected override void OnClick()
	{
		base.OnClick();
		isOn = !isOn;
		SetSprite();

		// Written only when the user settings exist, as OnEnable reads them.
		if (StudioSetting.HasUserSetting)
			StudioSetting.Instance.userSetting.spinNotificationOn = isOn;
	}

	void SetSprite()
	{
		img.sprite = isOn ? on : off;
	}
}
