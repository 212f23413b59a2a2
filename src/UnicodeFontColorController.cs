using UnityEngine;

/// <summary>
/// Sets the text color depending on whether the language uses a unicode font.
/// </summary>
public class UnicodeFontColorController : MonoBehaviour
{
	#region Code Section

	/// <summary>
	/// The color of the normal.
	/// </summary>
	[SerializeField]
	private Color normalColor;

	/// <summary>
	/// The color of the unicode.
	/// </summary>
	[SerializeField]
	private Color unicodeColor;

	/// <summary>
	/// Applies the text color.
	/// </summary>
	private void Start()
	{
		TMPro.TextMeshProUGUI text = GetComponent<TMPro.TextMeshProUGUI>();

		// Leaves the color set in the editor when there is no text component or no language
		// manager.
		if (text != null && Studio.StudioSingleton<TextStrings>.HasInstance)
		{
			text.color = Studio.StudioSingleton<TextStrings>.Instance.IsUnicode ? unicodeColor : normalColor;
		}
	}

	#endregion
} // class
