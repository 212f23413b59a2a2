using System.Collections;
using UnityEngine;

/// <summary>
/// The emoji popup.
/// </summary>
public class SpeechBubble : MonoBehaviour
{
	/// <summary>
	/// Visible time.
	/// </summary>
	public const float VISIBLE_DELAY = 1.2f;

	/// <summary>
	/// Tween script.
	/// </summary>
	[SerializeField]
	private TweenMeNonUI tweenMe;

	/// <summary>
	/// The emotes sprites.
	/// </summary>
	[SerializeField]
	private Sprite[] emotesSprites;

	/// <summary>
	/// The emote renderer.
	/// </summary>
	[SerializeField]
	private SpriteRenderer emoteRenderer;

	/// <summary>
	/// Show.
	/// </summary>
	public void Show()
	{
		// Activation comes first because coroutines cannot start on an inactive object.
		gameObject.SetActive(true);

		// A new random emote is picked on every Show.
		emoteRenderer.sprite = Studio.StudioRandom.pickRandom(emotesSprites);

		tweenMe.Show(null);

		// Hide runs VISIBLE_DELAY seconds after the latest Show unless the object is disabled first.
		StopAllCoroutines();
		StartCoroutine(Delay());
	}

	/// <summary>
	/// Hide.
	/// </summary>
	public void Hide()
	{
		tweenMe.CloseDisable();
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable()
	{
		// Disabling cancels a pending auto-hide, so a later Show starts a fresh timer.
		StopAllCoroutines();
	}

	/// <summary>
	/// Delay coroutine.
	/// </summary>
	IEnumerator Delay()
	{
		yield return new WaitForSeconds(VISIBLE_DELAY);
		Hide();
	}
}
