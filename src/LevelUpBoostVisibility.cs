/*
 * Switches the level-up boost button to its active look once the player has used half of the
 * level's shots on a level replayed often enough. Start waits one second, asks LevelUpMonitor
 * whether the offer is allowed and records the starting shot count. Each update, StudioUpdate
 * compares the remaining shots with half that count. It calls Show when the threshold is crossed
 * and Hide when the game is no longer active.
 */
using Studio;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpBoostVisibility : StudioUpdater
{
	public TweenMe content;

	[SerializeField]
	private Image levelUpIconImage;

	[SerializeField]
	private Image levelUpButtonBase;

	[SerializeField]
	private Material matLocked;

	[SerializeField]
	private Material matUnlocked;

	[SerializeField]
	private Animator levelupUnlocked;

	[SerializeField]
	private GameObject particlesLevelup;

	[SerializeField]
	private StudioAudioSource audioSource;

	private bool canShowLevelUp;

	private const float MAX_ADD_PERCENT = 0.75f;

	private bool ishiding;

	private int? particlesTweenId;

	/// <summary>
	/// Starting shot count; 50 applies only until the delayed callback in Start replaces it with
	/// the controller's value.
	/// </summary>
	private int origBubble = 50;

	public GameplayController controller
	{
		get
		{
			return StudioSingletonScene<GameplayController>.Instance;
		}
	}

	private void Awake()
	{
		content.gameObject.SetActive(false);
		// On an invalid level the whole object is disabled, so none of the update logic runs.
		gameObject.SetActive(GlobalData.IsValidLevel());
		levelUpIconImage.sprite = StudioSingletonSafe<SpriteLoader>.Instance.GetLevelUpIcon();
	}

	private void Start()
	{
		LeanTween.delayedCall(gameObject, 1f, (Action)delegate
		{
			if (GlobalData.IsValidLevel())
			{
				canShowLevelUp = LevelUpMonitor.Instance.CheckLevelUpPopup(GlobalData.GetCurrentLevel());
				if (controller != null)
				{
					origBubble = controller.remainBubbleShoot;
				}
			}
		});
		// Hide runs at once, so the button starts in its locked look before the delayed check
		// completes.
		Hide();
	}

	private void Hide()
	{
		ishiding = false;
		audioSource.Stop();
		levelUpIconImage.GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 143f);
		levelUpIconImage.GetComponent<Button>().enabled = false;
		levelUpIconImage.material = matLocked;
		levelUpButtonBase.material = matLocked;
		levelUpIconImage.transform.localScale = Vector3.one;
		levelupUnlocked.enabled = false;
		// A hide within a second of Show cancels its pending particles.
		if (particlesTweenId.HasValue)
		{
			LeanTween.cancel(particlesTweenId.Value);
		}
		particlesLevelup.gameObject.SetActive(false);
		content.gameObject.SetActive(false);
	}

	public void Show()
	{
		audioSource.Play(StudioSingletonSafe<BaseManager>.Instance.sfxBoosts.levelUpActive);
		levelUpIconImage.GetComponent<RectTransform>().sizeDelta = new Vector2(170f, 170f);
		levelUpIconImage.GetComponent<Button>().enabled = true;
		levelUpButtonBase.material = matUnlocked;
		levelUpIconImage.material = matUnlocked;
		levelupUnlocked.enabled = true;
		particlesTweenId = LeanTween.delayedCall(gameObject, 1f, (Action)delegate
		{
			particlesLevelup.gameObject.SetActive(true);
		}).id;
		content.gameObject.SetActive(true);
	}

	private void OnDestroy()
	{
		// Cancels the delayed calls tied to this object.
		LeanTween.cancel(gameObject);
	}

	protected override void StudioUpdate()
	{
		base.StudioUpdate();
		// Example: with 30 starting shots, Show fires once 15 or fewer remain, provided the
		// content is hidden and the game accepts touches.
		if (canShowLevelUp && !content.gameObject.activeSelf && controller.IsGameTouchable() && controller.remainBubbleShoot <= origBubble / 2f)
		{
			Show();
		}
		else if (content.gameObject.activeSelf && !controller.IsGameActive() && !ishiding)
		{
			Hide();
		}
		// Once level-up is in use, the unlock animation is switched off.
		if (LevelSelectController.UsingLevelUp && levelupUnlocked.enabled)
		{
			levelupUnlocked.enabled = false;
		}
	}
}
