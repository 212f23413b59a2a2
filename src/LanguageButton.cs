/*
 * Is one entry in the language list. Set stores its label, language code and close callback; a
 * click re-initializes TextStrings with that code, then runs the callback if one was given.
 */
using Studio;
using UnityEngine;

public class LanguageButton : StudioButtonInteractable
{
    public StudioText displayText;
    private string value;
	private System.Action onClose;

    public void Set(string displayText, string value, System.Action onClose = null)
	{
		this.displayText.Set (displayText);
        this.value = value;
		this.onClose = onClose;
	}

	protected override void OnClick()
	{
		base.OnClick ();

        StudioSingleton<TextStrings>.Instance.Initialize(value);

        if(onClose != null)
        {
            onClose();
        }
	}
}
