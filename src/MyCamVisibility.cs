/*
 * Tests whether the object's viewport y lies between -1.5 and 2, via a Check scheduled from Start,
 * and raises VisibilityChanged when that result changes.
 */
using UnityEngine;
using Studio;

public class MyCamVisibility : MonoBehaviour
{
	public System.Action VisibilityChanged = delegate{};
	public bool isVisbile;

	bool first = true;
	void Start(){
		first = true;
		StudioTween.Instance.DelayFrame (Check);
	}

	public void Check()
	{
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
		bool show = screenPos.y > -1.5f && screenPos.y < 2f;
		ShowMe (show);
	}

	void ShowMe(bool show)
	{
		// The first check raises the event regardless of the stored flag.
		if (first || isVisbile != show) {
			first = false;
			isVisbile = show;
			VisibilityChanged ();
		}
	}
}
