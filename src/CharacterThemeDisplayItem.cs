/*
 * Displays a character theme's Spine animation and hides it when the theme must be unlocked and
 * isn't. The animation is placed at one of two serialized position and scale pairs, depending on
 * which screen shows it. Validate uses the child SkeletonAnimation if there is one; otherwise it
 * instantiates a prefab from Resources under "CharacterUI/Players/", named by the theme.
 */
using UnityEngine;
using Spine.Unity;
using Google2u;


public class CharacterThemeDisplayItem : MonoBehaviour {

	public CharacterTheme me;
	public bool unlockedOnly;
	public SkeletonAnimation item;
	[Header("Position and Scale for UnlockUI")]
	[SerializeField]
	Vector3 positionUnlockUI;
	[SerializeField]
	Vector3 scaleUnlockUI;

	[Header("Position and Scale for ThemeUI")]
	[SerializeField]
	Vector3 positionThemeUI;
	[SerializeField]
	Vector3 scaleThemeUI;

	void OnEnable() {
		if (!AppConfig.TEST && unlockedOnly) {
			if (!Studio.StudioSingleton<UnlockManager>.Instance.IsUnlocked (me)) {
				gameObject.SetActive (false);
				return;
			}
		}
		Validate ();
	}

	public string GetName() {
		return Extensions.GetName (me);
	}
	public int GetMyUnlockLevel() {
		if (Studio.StudioSingleton<UnlockManager>.HasInstance) {
			if (Studio.StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap != null)  {
				if (Studio.StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap.ContainsKey (me)) {
					return Studio.StudioSingleton<UnlockManager>.Instance.characterThemeUnlockMap [me];
				}
			}
		}
		// Zero is returned when the unlock manager has no instance, the map is null, or the map
		// has no entry for this theme.
		return 0;
	}

	public void Validate() {
		if (item == null) {
			item = GetComponentInChildren<SkeletonAnimation> ();
		}
		if (item == null) {
			GameObject obj = Instantiate (Resources.Load (GetPath ())) as GameObject;
			obj.transform.SetParent (transform, false);
			item=obj.GetComponentInChildren<SkeletonAnimation>();
		}

	}

	public void SetCharacterPositionAndScale(bool isThemeUI)
    {
		Validate ();
        // The position and scale are applied to the skeleton's parent, not to the skeleton itself.
        item.transform.parent.localPosition =  isThemeUI?positionThemeUI : positionUnlockUI;
        item.transform.parent.localScale =  isThemeUI?scaleThemeUI : scaleUnlockUI;
    }
    public void Show(bool isThemeUI)
    {
		SetCharacterPositionAndScale (isThemeUI);
		// Assumes a TweenMeNonUI component on this same object.
		GetComponent<TweenMeNonUI> ().Show (null);
	}
	string GetPath() {
		return "CharacterUI/Players/"+me.ToString ();
	}

}
