/*
 * Plays the combo, win and game-over text effects. Combo runs at most once every 12 seconds and
 * picks one random index that styles its sprite, count color and underlay color together. Win
 * hides any combo and shows the win effect for 2 seconds before calling back, while GameOver only
 * delays its callback by 1 second. Every delayed call is tied to this object, so OnDestroy cancels
 * them.
 */
using System;
using Studio;
using UnityEngine;
using UnityEngine.UI;
using Google2u;
using TMPro;
using Facebook.MiniJSON;

public class TextEffects : MonoBehaviour {
	
	public TextMeshProUGUI comboText;
	public TextMeshProUGUI comboCountText;

	[SerializeField]
	GameObject winUIEffect;
	[SerializeField]
	GameObject winEffect;

	[SerializeField]
	GameObject loseUIEffect;

	[SerializeField]
	GameObject comboEffect;
	[SerializeField]
	Image comboImage;
	[SerializeField]
	Sprite[] comboSprites;
	[SerializeField]
	Color[] comboCountColor;
	[SerializeField]
	Color[] comboTextOutlineColor;

	float prevSpeed;
	/// <summary>
	/// MinValue makes the first combo always pass the 12-second check.
	/// </summary>
	DateTime lastCombo = DateTime.MinValue;
	
	public void Combo(int counter) {
		if (DateTime.Now.Subtract (lastCombo).TotalSeconds > 12) {
			comboCountText.text = counter.ToString ();

			comboText.text = TextStrings.Get (StudioRandom.pickRandom (new []{
				Localization.rowIds.ID_GOOD,
				Localization.rowIds.ID_CUTE,
				Localization.rowIds.ID_WONDERFUL,
				Localization.rowIds.ID_GREAT,
				Localization.rowIds.ID_AWESOME,
				Localization.rowIds.ID_LOVABLE
			}));

			lastCombo = DateTime.Now;

			// The color arrays must have at least as many entries as comboSprites, because this
			// one index reads all three arrays.
			int colorIndex = UnityEngine.Random.Range (0, comboSprites.Length);
			comboImage.sprite = comboSprites [colorIndex];
			comboCountText.color = comboCountColor [colorIndex];
			comboText.fontMaterial.SetColor (ShaderUtilities.ID_UnderlayColor, comboTextOutlineColor[colorIndex]);
			comboText.UpdateMeshPadding ();

			comboEffect.gameObject.SetActive (true);

			LeanTween.delayedCall (gameObject, 2.8f, () => {
				comboEffect.GetComponent<TweenMeNonUI>().CloseDisable();
			}).setUseEstimatedTime (true);
		}
	}

	public void GameOver(Action onCompletion=null) {
				LeanTween.delayedCall (gameObject, 1f, () => {
					if (onCompletion != null) {
						onCompletion ();
					}
				});

	}

 
	public void Win(Action onCompletion=null) {
		comboEffect.gameObject.SetActive (false);
		winEffect.SetActive (true);
		LeanTween.delayedCall (gameObject, 2, () => {
			winEffect.SetActive (false);
			if (onCompletion != null) {
				onCompletion ();
			}
		});
	}

	void OnDestroy() {
		LeanTween.cancel (gameObject);
	}
		
}
