using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's text label: drives the Text or TextMeshPro component on the same object and keeps
/// the fonts it started with, so the Unicode components can swap a font and put the original back.
/// </summary>
public class StudioText : MonoBehaviour
{
    public event Action OnTextChanged;

    [HideInInspector]
    public Font origFont;

    [HideInInspector]
    public TMP_FontAsset origFontPro;

    Text text;
    TMP_Text textPro;
    bool found;

    protected void Awake()
    {
        if (found)
        {
            return;
        }
        found = true;
        text = GetComponent<Text>();
        textPro = GetComponent<TMP_Text>();
        origFont = GetFont();
        origFontPro = GetFontPro();
    }

    public void Set(string value)
    {
        Awake();
        if (text != null)
        {
            text.text = value;
        }
        if (textPro != null)
        {
            textPro.text = value;
        }
        if (OnTextChanged != null)
        {
            OnTextChanged();
        }
    }

    public string Get()
    {
        Awake();
        if (textPro != null)
        {
            return textPro.text;
        }
        return text != null ? text.text : string.Empty;
    }

    public Font GetFont()
    {
        Awake();
        return text != null ? text.font : null;
    }

    public TMP_FontAsset GetFontPro()
    {
        Awake();
        return textPro != null ? textPro.font : null;
    }

    public void SetFont(Font font, TMP_FontAsset fontPro)
    {
        Awake();
        if (text != null && font != null)
        {
            text.font = font;
        }
        if (textPro != null && fontPro != null)
        {
            textPro.font = fontPro;
        }
    }

    public void SetMargin(Vector4 margin)
    {
        Awake();
        if (textPro != null)
        {
            textPro.margin = margin;
        }
    }
}
