/*
 * A click opens the language picker through the LanguagePopup singleton.
 */
using Studio;

public class LanguageUIButton : StudioButtonInteractable
{
	protected override void OnClick()
	{
		base.OnClick ();
        StudioSingletonSafe<LanguagePopup>.Instance.Show();
	}
}
