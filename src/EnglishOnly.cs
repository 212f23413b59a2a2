/*
 * Shows its object only when the current language is English, checking on every enable and every
 * language change.
 */
using UnityEngine;
using Studio;
using TMPro;

public class EnglishOnly : MonoBehaviour
{
	// Use this for initialization
	void Awake()
    {
        // Subscribed in Awake rather than OnEnable, so a hidden object still hears language
        // changes and can show itself again.
        TextStrings.LanguageChanged += Refresh;
    }

    private void OnDestroy()
    {
        TextStrings.LanguageChanged -= Refresh;
    }
    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (Studio.StudioSingleton<TextStrings>.HasInstance && this != null)
            gameObject.SetActive(TextStrings.Instance.IsEnglish());
    }
}
