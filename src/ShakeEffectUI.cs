/*
 * While shake is true, each frame places the RectTransform at a random point within radius factor
 * of the anchored position captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShakeEffectUI : MonoBehaviour
{
	public bool shake;

	[SerializeField] float factor;
	
	Vector3 startPosition;
	
	RectTransform rectTransform;
	
	void Awake() 
	{
		rectTransform = GetComponent<RectTransform>();
		startPosition =  rectTransform.anchoredPosition3D;
	}

	void Update () 
	{
		if(shake)
		{
			// The offset is added to the fixed start position rather than the current one, so
			// shaking never drifts; clearing shake leaves the last offset in place.
			rectTransform.anchoredPosition3D = startPosition + (Random.insideUnitSphere * factor);
		}	
	}
	
}
