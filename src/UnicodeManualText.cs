/*
 * Text that tracks whether it shows the Unicode font. SetUnicode switches to TextStrings' Unicode
 * fonts when the language needs them, and SetPlain restores the original fonts. Both skip font
 * changes outside play mode.
 */
using TMPro;
using Studio;
using UnityEngine;

public class UnicodeManualText : StudioText
{
	private bool isUnicode;

	private void Awake()
	{
		base.Awake();
		isUnicode = false;
        if (GetFont() != null && TextStrings.HasInstance)
        {
            isUnicode = GetFont() == TextStrings.Instance.unicodeFont;
        }
        else if (GetFontPro() != null)
        {
            isUnicode = GetFontPro() == TextStrings.Instance.unicodeFontPro;
        }
	}

	public void SetUnicode(string val)
	{
		if (TextStrings.Instance.IsUnicode && Application.isPlaying && !isUnicode)
		{
			SetFont(TextStrings.Instance.unicodeFont, TextStrings.Instance.unicodeFontPro);
			isUnicode = true;
		}
		Set(val);
	}

	public void SetPlain(string val)
	{
		if (Application.isPlaying && isUnicode)
		{
			SetFont(origFont, origFontPro);
			isUnicode = false;
		}
		Set(val);
	}
}
