/*
 * An image blinker that reads its frames from the Normal image folder of its character theme.
 */
using UnityEngine;
using Studio;

public class CharacterThemeImageBlinker : ResourceImageBlinker
{
    public CharacterTheme me;

    void OnEnable()
    {
        // The path is set before the base enable runs, for example
        // "GameCharacters/PlrCharacter_1/Images/Normal/".
        folderPath = GetPath();
        base.OnEnable();
    }

    string GetPath()
    {
        return "GameCharacters/" + me.ToString() + "/Images/Normal/";
    }
}
