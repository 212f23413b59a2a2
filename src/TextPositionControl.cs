/*
 * Keeps the StudioText margin in step with the language. Each text change applies a top margin of
 * margin_top when the language code is "AR", and zero otherwise. Awake applies it once and
 * subscribes; OnDestroy unsubscribes.
 */
using UnityEngine;
using Google2u;
using Studio;

[RequireComponent(typeof(StudioText))]
public class TextPositionControl : MonoBehaviour
{
	StudioText welrinorText;
	
	[SerializeField] float margin_top = -28;
	
	void Awake()
	{
		Check();
		OnTextChanged();
		// Removing the handler before adding it keeps it subscribed only once.
		welrinorText.OnTextChanged -= OnTextChanged;
		welrinorText.OnTextChanged += OnTextChanged;
	}
	
	void OnEnable()
	{
		Check();
	}
	
	void Check()
	{
		if(welrinorText == null)
			welrinorText = GetComponent<StudioText>();
	}
	
	void OnDestroy()
	{
		if(welrinorText != null)
			welrinorText.OnTextChanged -= OnTextChanged;
	}
	
	void OnTextChanged()
	{
		if(welrinorText != null)
			welrinorText.SetMargin(TextStrings.Instance.LanguageCode.Equals("AR")? new Vector4(0, margin_top, 0, 0) : Vector4.zero);
	}
}
