/*
 * Bonus-level button whose label shows the localized ready text once the bonus cooldown has ended
 * and a countdown otherwise, refreshed on each StudioUpdate; a click opens the pre-roll.
 */
using Google2u;
using Studio;
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;


/// <summary>
/// play bonus button, set up the playing of a bonus level.
/// </summary>
public class BonusButton : StudioUpdater
{
	[SerializeField]
	StudioText		timerText;

	GameObject		bonusPreRoll;

	void OnEnable()
	{
		base.OnEnable();
		// Sets the ready label at once when the bonus is already available; the countdown waits
		// for the next update.
		Check();
	}
	void Check()
	{
		if (StudioSingleton<BonusLevelManager>.Instance.IsAvailable())
		{
			timerText.Set(TextStrings.Get(rowIds.ID_READY));
		}
	}

	protected override void StudioUpdate ()
	{
		if (StudioSingleton<BonusLevelManager>.Instance.IsAvailable())
		{
			timerText.Set(TextStrings.Get(rowIds.ID_READY));
		}
		else
		{
			timerText.Set(StudioSingleton<BonusLevelManager>.Instance.GetRemainingTimeString());
		}
	}

	public void ButtonClicked()
	{
		StudioSingletonScene<BonusUIController>.Instance.ShowPreRoll();
	}
}
