using Google2u;

/// <summary>
/// A text that shows one row of the localization table, refreshed when it is shown and when the
/// language changes, unless autoSetText has been turned off for a text set by hand.
/// </summary>
public class G2UText : StudioText
{
    public Localization.rowIds textId;

    public bool autoSetText = true;

    void OnEnable()
    {
        TextStrings.LanguageChanged -= Refresh;
        TextStrings.LanguageChanged += Refresh;
        Refresh();
    }

    void OnDisable()
    {
        TextStrings.LanguageChanged -= Refresh;
    }

    public void Refresh()
    {
        if (autoSetText && this != null)
        {
            Set(TextStrings.Get(textId));
        }
    }
}
