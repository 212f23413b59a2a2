/*
 * Localization singleton. On Awake, the surviving instance detects a language from the system on
 * first run, then applies the saved code. Initialize applies a code only if the HEADER_CODE row
 * has data for it; it then sets the Unicode and right-to-left flags, finds a fallback Unicode font
 * when needed, saves the code and raises LanguageChanged. Static Get returns the row text for the
 * current code, or an empty string until an instance and the sheet exist. String ids resolve
 * through a name-to-enum map built once in the static constructor.
 */
using System;
using System.Collections.Generic;
using Google2u;
using Studio;
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;

public class TextStrings : StudioSingleton<TextStrings>
{
	private const string PP_KEY = "LanguageCode";

	public string LanguageCode = "EN";

	public string LanguageValue = "English";

	/// <summary>
	/// Starts with an empty delegate so raising the event with no subscribers does not throw.
	/// </summary>
	public static Action LanguageChanged = delegate
	{
	};

    /// <summary>
    /// Codes that need the Unicode font; they are matched exactly and case-sensitively against
    /// LanguageCode.
    /// </summary>
    private static string[] UnicodeLanguages = {
        "JA",
        "KO",
        "ZH",
        "ZH-TW",
        "ZH-CN",
        "AR"
    };

    private static string[] RTLLanguages = {
        "AR"
    };

	private static Dictionary<string, rowIds> idMapping = new Dictionary<string, rowIds>();

	public Font unicodeFont;

	public TMPro.TMP_FontAsset unicodeFontPro;

	public bool IsUnicode
	{
		get;
		private set;
	}

	public static bool IsRTL
	{
		get;
		private set;
	}

	static TextStrings()
	{
		foreach (rowIds r in Enum.GetValues(typeof(rowIds)))
		{
			idMapping.Add(r.ToString(), r);
		}
	}

	public bool IsEnglish()
	{
		return LanguageCode == "EN";
	}

	private void Awake()
	{
		base.Awake();
		if (!IsMe())
		{
			return;
		}
		IsUnicode = false;
		IsRTL = false;
		if (!PlayerPrefs.HasKey(PP_KEY))
		{
			SetLanguage(Application.systemLanguage.ToString());
		}
		// If detection saved nothing, GetString falls back to the default "EN".
		Initialize(PlayerPrefs.GetString(PP_KEY, LanguageCode));
	}

	private bool SetLanguage(string systemLanguage)
	{
		LocalizationRow row = Google2u.Localization.Instance.GetRow(rowIds.HEADER_UNITY_CODE);
		// Column i of HEADER_UNITY_CODE holds a Unity language name, and the same column of
		// HEADER_CODE holds its code. A match ignores case and also needs the code to have data.
		for (int i = 0; i < row.Length; i++)
		{
			if (string.Equals(systemLanguage, row[i], StringComparison.OrdinalIgnoreCase) && IsSupported(Google2u.Localization.Instance.GetRow(rowIds.HEADER_CODE).GetStringDataByIndex(i)))
			{
				LanguageCode = Google2u.Localization.Instance.GetRow(rowIds.HEADER_CODE).GetStringDataByIndex(i);
				PlayerPrefs.SetString(PP_KEY, LanguageCode);
				return true;
			}
		}
		// Unity names such as ChineseSimplified and ChineseTraditional contain "Chinese", so they
		// fall back to ZH-CN.
		if (systemLanguage.Contains("Chinese")) {
			LanguageCode = "ZH-CN";
			PlayerPrefs.SetString(PP_KEY, LanguageCode);
			return true;
		}
		return false;
	}

	private bool IsSupported(string lang)
	{
		return !string.IsNullOrEmpty(Google2u.Localization.Instance.GetRow(rowIds.HEADER_CODE).GetStringData(lang));
	}

	public void Initialize(string lang)
	{
		string stringData = Google2u.Localization.Instance.GetRow(rowIds.HEADER_CODE).GetStringData(lang);
		// An unknown code keeps the previous language and raises no event; the warning below is
		// logged either way.
		if (!string.IsNullOrEmpty(stringData))
		{
			LanguageCode = lang;
			LanguageValue = Google2u.Localization.Instance.GetRow(rowIds.HEADER_VALUE).GetStringData(LanguageCode);
            IsUnicode = Array.Exists(UnicodeLanguages, x => x == LanguageCode);
            IsRTL = Array.Exists(RTLLanguages, x => x == LanguageCode);
			if (IsUnicode) {
                ValidateUnicodeFont();
			}
			PlayerPrefs.SetString(PP_KEY, LanguageCode);
			LanguageChanged();
		}
        StudioLog.Warn(string.Format("System = {0}, User Requested = {1}, Game Language = {2}, IsUnicode={3}", Application.systemLanguage, lang, LanguageCode, IsUnicode));
	}

	public static rowIds GetEnumIdFromString(string id)
	{
		// An unknown id logs an error and returns HEADER_CODE, which Get logs as invalid a second
		// time.
		if (!idMapping.ContainsKey(id))
		{
			Debug.LogError("TextString Id is invalid: " + id);
			return rowIds.HEADER_CODE;
		}
		return idMapping[id];
	}

    private void ValidateUnicodeFont()
    {
        // Runs only when no Unicode font is assigned. It prefers a loaded font named Tahoma and
        // otherwise takes the first loaded font, leaving null if none is loaded.
        if (unicodeFont == null)
        {
            Font[] fonts = Resources.FindObjectsOfTypeAll<Font>();
            foreach (Font font in fonts)
            {
                if (font.name == "Tahoma")
                {
                    Debug.LogError("Tahoma font is used");
                    unicodeFont = font;
                    break;
                }
            }
            if (unicodeFont == null && fonts.Length > 0)
            {
                unicodeFont = fonts[0];
            }
        }
    }

    public static string Get(rowIds id)
    {
        if (id == rowIds.HEADER_CODE)
        {
            Debug.LogError("TextString Id is invalid: " + id);
        }
		if (HasInstance && Google2u.Localization.Instance != null)
		{
			return Google2u.Localization.Instance.GetRow(id).GetStringData(Instance.LanguageCode);
		}
		return string.Empty;
	}

	public static string GetFmt(rowIds id, string val1, string val2)
	{
		return string.Format(Get(id), val1, val2);
	}

	public static string GetFmt(rowIds id, string val)
	{
		return string.Format(Get(id), val);
	}

	/// <summary>
	/// The int overloads convert their values to strings and fill the {0} and {1} placeholders.
	/// </summary>
	public static string GetFmt(rowIds id, int val)
	{
		return GetFmt(id, val.ToString());
	}

	public static string GetFmt(rowIds id, int val1, int val2)
	{
		return GetFmt(id, val1.ToString(), val2.ToString());
	}

    public static string Get(string id)
    {
        return Get(GetEnumIdFromString(id));
    }
}
