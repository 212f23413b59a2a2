/*
 * Stores the chosen character and enemy themes in obscured prefs and raises ThemeChanged each time
 * either one is set. Every SetTheme call normalizes both themes in memory, turning None into
 * Random. So None is never saved, and Random is saved in its place.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Studio;
 
public class BubbleThemeManager : StudioSingleton<BubbleThemeManager>
{
    public CharacterTheme charTheme;
    public EnemyTheme dragTheme;
 
    const string PP_KEY_CHARACTER_THEME = "CharacterTheme";
    const string PP_KEY_DRAGON_THEME = "DragonTheme";
 
    /// <summary>
    /// Reads both saved themes; an unsaved one starts as None and CheckTheme turns it into Random.
    /// </summary>
    public void Initialize()
    {
        // A missing key reads as 0, which CheckTheme treats as None. ThemeChanged fires twice
        // here, once per theme.
        SetTheme((CharacterTheme)ObscuredPrefs.GetInt(PP_KEY_CHARACTER_THEME, 0));        
        SetTheme((EnemyTheme)ObscuredPrefs.GetInt(PP_KEY_DRAGON_THEME, 0));
    }
 
    public static System.Action ThemeChanged = () => { };
 
    public void SetTheme(CharacterTheme charTheme)
    {
        this.charTheme = charTheme;
        CheckTheme();
        // Saves the value after normalization, so a None argument is stored as Random.
        ObscuredPrefs.SetInt(PP_KEY_CHARACTER_THEME, (int)this.charTheme);
        ThemeChanged();
    }
    public void SetTheme(EnemyTheme dragTheme)
    {
        this.dragTheme = dragTheme;
        CheckTheme();
        ObscuredPrefs.SetInt(PP_KEY_DRAGON_THEME, (int)this.dragTheme);
        ThemeChanged();
    }
 
    void CheckTheme()
    {
        if (charTheme == CharacterTheme.None)
            charTheme = CharacterTheme.Random;
        if (dragTheme == EnemyTheme.None)
            dragTheme = EnemyTheme.Random;
    }
}
