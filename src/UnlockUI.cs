/*
 * Drives a popup that shows one unlockable item, either as an unlock announcement or as a locked
 * preview. Each public Unlock method asks UnlockManager whether the item is unlocked. If it is
 * locked, the popup shows the item's name and a "meet at level N" text built from the unlock map.
 * Otherwise the title sets its own text, the description shows the name and the unlock sound
 * plays. The method then picks a visual (a Spine skeleton, a boost icon or one of six preset
 * character objects) and calls Show, which opens the tweener and can schedule an automatic Close
 * after MAX_LIFE seconds.
 */
using rowIds = Google2u.Localization.rowIds;
using Studio;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Spine.Unity;

public class UnlockUI : StudioSingletonSafe<UnlockUI>
{

	public const float CHARACTER_UI_OPEN_TWEEN_DELAY_MULTI = 0.6f;

	[SerializeField]
	private GameObject spineParentObject;
	[SerializeField]
	private SkeletonGraphic graphicsSpineAnim;
	[SerializeField]
	private GameObject shadowObj;

	[SerializeField]
	private GameObject ladyCharacter;
	[SerializeField]
	private GameObject mainBoss;
	[SerializeField]
	private GameObject miniBoss;
	[SerializeField]
	private GameObject minion1;
	[SerializeField]
	private GameObject minion2;
	[SerializeField]
	private GameObject minion3;

	[SerializeField]
	private StudioAudioSource mogAudioSource;

	private float playableCharacterScale = 0.8f;

	private float bgAnimalScale = 0.65f;
	private float rescuedAnimalScale = 2.5f;

	private const float MAX_LIFE = 10;

	public PlaneTweener myTweener;
	public G2UText titleText;
	public StudioText descriptionText;
	public BoostItem boostItem;

	private RectTransform myRect;

    /// <summary>
    /// Finds the BoostItem even when its object is inactive. It hides the tweener's object so the
    /// popup starts closed and caches the RectTransform that Show uses for pivot changes.
    /// </summary>
    private void Awake()
	{
		base.Awake();
		this.boostItem = GetComponentInChildren<BoostItem>(true);
		this.myTweener.gameObject.SetActive(false);
		this.myRect = GetComponent<RectTransform>();
	}

	/// <summary>
	/// The locked branch reads animalUnlockMap by direct index, so the animal needs an entry there.
	/// </summary>
	public void UnlockAnimal(Animals toUnlock, StudioPivot pivot, bool autoHide = false)
	{
		bool playUnlockClip = false;
		this.titleText.autoSetText = false;
		if (!UnlockManager.Instance.IsUnlocked(toUnlock))
		{
			this.titleText.Set(toUnlock.GetName());
			this.descriptionText.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_MEET_AT_LEVEL,
				UnlockManager.Instance.animalUnlockMap[toUnlock]));
		}
		else
		{
			playUnlockClip = true;
			titleText.autoSetText = true;
			titleText.Refresh();
			descriptionText.Set(toUnlock.GetName());
		}

		SetSpineObject(bgAnimalScale * Vector3.one, SpineLoader.Instance.GetSkeletonData(toUnlock));

		Show(onShow: null, pivot: pivot, autoHide: autoHide, playUnlockClip: playUnlockClip);
	}

	/// <summary>
	/// Passes isBoost true to Show, which shows the boost icon and hides the Spine area. A boost
	/// missing from boostUnlockMap takes the unlocked branch and shows its description.
	/// </summary>
	public void UnlockBoost(BoostType toUnlock, StudioPivot pivot, bool autoHide = false)
	{
		bool playUnlockClip = false;
		this.titleText.autoSetText = false;
		boostItem.me = toUnlock;
		titleText.Set(toUnlock.GetName());
		if (!UnlockManager.Instance.IsUnlocked(toUnlock) && UnlockManager.Instance.boostUnlockMap.ContainsKey(toUnlock))
		{
			descriptionText.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_MEET_AT_LEVEL,
				UnlockManager.Instance.boostUnlockMap[toUnlock]));
		}
		else
		{
			playUnlockClip = true;
			descriptionText.Set(toUnlock.GetDescription());
		}

		Show(null, pivot, true, autoHide, playUnlockClip);
	}

	/// <summary>
	/// Only a theme whose name contains PlrCharacter_2 has a preset object. Any other theme logs an
	/// error and shows no character.
	/// </summary>
	public void UnlockCharacterTheme(CharacterTheme toUnlock, StudioPivot pivot, bool autoHide = false)
	{
		bool playUnlockClip = false;
		titleText.autoSetText = false;
		if (!UnlockManager.Instance.IsUnlocked(toUnlock) && UnlockManager.Instance.characterThemeUnlockMap.ContainsKey(toUnlock))
		{
			titleText.Set(toUnlock.GetName());
			descriptionText.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_MEET_AT_LEVEL, UnlockManager.Instance.characterThemeUnlockMap[toUnlock]));
		}
		else
		{
			playUnlockClip = true;
			titleText.autoSetText = true;
			titleText.Refresh();
			descriptionText.Set(toUnlock.GetName());
		}

		ResetCharacters();

		if (toUnlock.ToString().Contains("PlrCharacter_2"))
		{
			ladyCharacter.SetActive(true);
			Debug.Log("Show....");
		}
		else
			Debug.LogError("No Character To Show....");

		

		Show(null, pivot, false, autoHide, playUnlockClip);
	}

	/// <summary>
	/// The title and description come from the caller, and no unlock sound plays.
	/// </summary>
	public void ShowDragonMeet(EnemyTheme toShow, string title, string desc, StudioPivot pivot, bool autoHide = false)
	{
		titleText.autoSetText = false;
		titleText.Set(title);
		descriptionText.Set(desc);

		Debug.Log("No Boss To Show.... " + toShow.ToString());
		ResetCharacters();

		// MiniBoss is tested before Boss because the name MiniBoss also contains Boss. Swapping
		// the order would show the main boss for a mini boss.
		if (toShow.ToString().Contains("MiniBoss"))
		{
			miniBoss.SetActive(true);
		}
		else if (toShow.ToString().Contains("Boss"))
		{
			mainBoss.SetActive(true);
		}
		else if (toShow.ToString().Contains("Minion_First"))
		{
			minion1.SetActive(true);
		}
		else if (toShow.ToString().Contains("Minion_Second"))
		{
			minion2.SetActive(true);
		}
		else if (toShow.ToString().Contains("Minion_Third"))
		{
			minion3.SetActive(true);
		}
		else
		{
			Debug.LogError("Here...Nothing to show  " + toShow.ToString());
		}

		Show(null, pivot, false, autoHide);
	}

	/// <summary>
	/// Hides all six preset objects so that only the one chosen next is visible.
	/// </summary>
	private void ResetCharacters()
	{
		ladyCharacter.SetActive(false);
		mainBoss.SetActive(false);
		miniBoss.SetActive(false);
		minion1.SetActive(false);
		minion2.SetActive(false);
		minion3.SetActive(false);
	}

	public void UnlockDragonTheme(EnemyTheme toUnlock, StudioPivot pivot, bool autoHide = false)
	{
		bool playUnlockClip = false;
		titleText.autoSetText = false;
		if (!UnlockManager.Instance.IsUnlocked(toUnlock) && UnlockManager.Instance.dragonThemeUnlockMap.ContainsKey(toUnlock))
		{
			titleText.Set(toUnlock.GetName());
			descriptionText.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_MEET_AT_LEVEL,
				UnlockManager.Instance.dragonThemeUnlockMap[toUnlock]));
		}
		else
		{
			playUnlockClip = true;
			titleText.autoSetText = true;
			titleText.Refresh();
			descriptionText.Set(toUnlock.GetName());
		}

		Debug.Log("No Boss To Show.... " + toUnlock.ToString());
		ResetCharacters();

		if (toUnlock.ToString().Contains("MiniBoss"))
		{
			miniBoss.SetActive(true);
		}
		else if (toUnlock.ToString().Contains("Boss"))
		{
			mainBoss.SetActive(true);
		}
		else if (toUnlock.ToString().Contains("Minion_First"))
		{
			minion1.SetActive(true);
		}
		else if (toUnlock.ToString().Contains("Minion_Second"))
		{
			minion2.SetActive(true);
		}
		else if (toUnlock.ToString().Contains("Minion_Third"))
		{
			minion3.SetActive(true);
		}
		else
		{
			Debug.LogError("No Boss To Show.... " + toUnlock.ToString());
		}

		Show(null, pivot, false, autoHide, playUnlockClip);
	}

	public void UnlockBabyBirdTheme(RescueBirdTheme toUnlock, StudioPivot pivot, bool autoHide = false)
	{
		bool playUnlockClip = false;
		titleText.autoSetText = false;
		if (!UnlockManager.Instance.IsUnlocked(toUnlock) && UnlockManager.Instance.babyBirdThemeUnlockMap.ContainsKey(toUnlock))
		{
			titleText.Set(toUnlock.GetName());
			descriptionText.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_MEET_AT_LEVEL,
				UnlockManager.Instance.babyBirdThemeUnlockMap[toUnlock]));
		}
		else
		{
			playUnlockClip = true;
			titleText.autoSetText = true;
			titleText.Refresh();
			descriptionText.Set(toUnlock.GetName());
		}

		// Rescued birds are drawn at scale 2.5, while background animals use 0.65.
		SetSpineObject(rescuedAnimalScale * Vector3.one, SpineLoader.Instance.GetSkeletonData(toUnlock));

		Show(null, pivot, false, autoHide, playUnlockClip);
	}

	/// <summary>
	/// isBoost switches between the boost icon and the Spine area, and the pivot changes only when
	/// a real pivot is given. The callback checks this != null because Unity reports a destroyed
	/// component as null. A popup destroyed during the tween therefore skips onShow.
	/// </summary>
	private void Show(System.Action onShow, StudioPivot pivot = StudioPivot.None, bool isBoost = false, bool autoHide = false, bool playUnlockClip = false)
	{
		boostItem.gameObject.SetActive(isBoost);
		spineParentObject.SetActive(!isBoost);
		gameObject.SetActive(true);

		if (!pivot.IsNone())
		{
			myRect.pivot = pivot.ToVector2();
		}

		myTweener.Show(() =>
		{
			if (this != null && onShow != null) onShow.Invoke();
		});
		if (autoHide)
		{
			// The call is bound to gameObject so that OnDisable's LeanTween.cancel removes it.
			// Estimated time keeps the countdown running while the time scale is 0.
			LeanTween.delayedCall(gameObject, MAX_LIFE, () =>
			{
				Close();
			}).setUseEstimatedTime(true);
		}
		if (playUnlockClip)
		{
			mogAudioSource.Play();
		}
	}

	/// <summary>
	/// Assigns the new skeleton, then Initialize(true) rebuilds the graphic from it before the
	/// looping Idle animation is set on track 0. Every skeleton shown here therefore needs an
	/// animation named Idle.
	/// </summary>
	private void SetSpineObject(Vector3 scale, SkeletonDataAsset skeletonDataAsset, bool showShadow = true)
	{
		shadowObj.SetActive(showShadow);
		graphicsSpineAnim.transform.localScale = scale;
		graphicsSpineAnim.skeletonDataAsset = skeletonDataAsset;
		graphicsSpineAnim.Initialize(true);
		graphicsSpineAnim.AnimationState.SetAnimation(0, "Idle", true);
	}

	/// <summary>
	/// First cancels any pending auto-hide so it cannot run Close again. It then hides the
	/// characters, closes CharactersUI when one exists, and hides the Spine area only after the
	/// close tween finishes.
	/// </summary>
	public void Close()
	{
		if (this == null) return;
		OnDisable();
		ResetCharacters();
		if (CharactersUI.HasInstance)
		{
			CharactersUI.Instance.CloseAll();
		}
		if (myTweener != null)
		{
			myTweener.Close(() => spineParentObject.SetActive(false));
		}
	}

	private void OnDisable()
	{
		LeanTween.cancel(gameObject);
	}
}
