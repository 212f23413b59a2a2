/*
 * Keeps its GameObject active only when TextStrings reports a non-English language.
 */
using UnityEngine;
using Studio;

public class NonEnglishOnly : MonoBehaviour {

	void Awake()
	{
		// Subscribing in Awake keeps events arriving while inactive, so Refresh can reactivate the
		// object.
		TextStrings.LanguageChanged += Refresh;
	}

	void OnDestroy()
	{
		TextStrings.LanguageChanged -= Refresh;
	}

	void OnEnable()
	{
		Refresh ();
	}

	public void Refresh()
	{
		if (StudioSingleton<TextStrings>.HasInstance && this != null) {
			gameObject.SetActive (!StudioSingleton<TextStrings>.Instance.IsEnglish ());
		}
	}

}
