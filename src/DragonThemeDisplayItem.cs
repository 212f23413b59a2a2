/*
 * Displays an enemy theme's Spine animation, hiding itself when the theme must be unlocked and
 * isn't, and showing a lock marker while the theme is locked. Validate loads the prefab from
 * "CharacterUI/Enemies/" when no child skeleton exists, and GetName maps each theme to localized
 * text.
 */
using Google2u;
using Spine.Unity;
using UnityEngine;

public class DragonThemeDisplayItem : MonoBehaviour {
	public EnemyTheme me;
	public bool unlockedOnly;
    public GameObject lockOnlyObj;
    public SkeletonAnimation item;


	void OnEnable() {
		if (!AppConfig.TEST && unlockedOnly) {
			if (!Studio.StudioSingleton<UnlockManager>.Instance.IsUnlocked (me)) {
				gameObject.SetActive (false);
				return;
			}
			else {
				Validate ();
			}
		} else {
			Validate ();
		}

        
        if(lockOnlyObj != null)
        {
            lockOnlyObj.SetActive(!Studio.StudioSingleton<UnlockManager>.Instance.IsUnlocked(me));
        }
    }

	void Validate() {
		if (item == null) {
			item = GetComponentInChildren<SkeletonAnimation> ();
		}
		if (item == null) {
			GameObject obj = Instantiate (Resources.Load (GetPath ())) as GameObject;
			obj.transform.SetParent (transform, false);
			// Unlike the child search above, the skeleton is looked up on the instantiated root
			// only.
			item=obj.GetComponent<SkeletonAnimation>();
		}

	}

	string GetPath() {
		return "CharacterUI/Enemies/"+me.ToString ();
	}
		
	public static string GetName(EnemyTheme me) {
	
		switch (me) {
		case EnemyTheme.Minion_First:
			return TextStrings.Get (Localization.rowIds.ID_MINION1);
		case EnemyTheme.Minion_Second:
			return TextStrings.Get (Localization.rowIds.ID_MINION2);
		case EnemyTheme.Minion_Third:
			return TextStrings.Get (Localization.rowIds.ID_MINION3);
		case EnemyTheme.MiniBoss:
			return TextStrings.Get (Localization.rowIds.ID_MINI_BOSS);
		case EnemyTheme.Boss:
			return TextStrings.Get (Localization.rowIds.ID_DRAGON_BOSS);
		case EnemyTheme.Random:
			return TextStrings.Get (Localization.rowIds.ID_RANDOM);

		}
		// Any value the switch doesn't cover gets an empty name.
		return string.Empty;
	}
}
