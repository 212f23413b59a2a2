/*
 * Text that calls Refresh on Awake and on each language change, and unsubscribes when destroyed.
 */
using UnityEngine;

public class UnicodeText : StudioText
{
	private void Awake()
	{
		base.Awake();
		TextStrings.LanguageChanged += Refresh;
		Refresh();
	}

	protected void OnDestroy()
	{
		TextStrings.LanguageChanged -= Refresh;
	}

	public virtual void Refresh()
	{
	}
}
