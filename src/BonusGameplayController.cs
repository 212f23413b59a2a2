/*
 * Runs the timed bonus round inside the normal gameplay scene. Initialize hides the usual panels,
 * starts the bonus level in BonusLevelManager and sets faster shooting values. IsTimeOver is then
 * polled to advance the clock, and reward bubbles report through OnRewardBubbleBurst.
 * BonusLevelComplete hands the collected counts back to BonusLevelManager before playing the win
 * sequence and returning home. Timer and counter UI all go through BonusSceneController.
 */
using System.Collections;
using System.Collections.Generic;
using Google2u;
using TMPro;
using UnityEngine;
using Studio;

public class BonusGameplayController : StudioSingletonScene<BonusGameplayController>
{
	[HideInInspector]
	public float					bonusLevelPlayTime;

	[SerializeField]
	private BonusSceneController	bonusSceneController;

	[SerializeField]
	private TextEffects             textEffect;
	[SerializeField]
	private GameObject              txtRemainObj;
	[SerializeField]
	private GameObject              infiniteObj;

	float							playTime;
	int								coinCollected;
	int								boostCollected;

	// when game mode is set to bonus, initial the bonus gameplay
	public void Initialize()
	{
		StudioSingletonScene<GameSceneController>.Instance.ShowTopPanel(false, false);
		StudioSingletonScene<GameSceneController>.Instance.EnableBottomPanel = false;
		StudioSingleton<BonusLevelManager>.Instance.StartBonusLevel();

		txtRemainObj.GetComponent<MeshRenderer>().enabled = false;
		infiniteObj.SetActive(true);

		playTime = 0;

		coinCollected = 0;
		boostCollected = 0;

		StudioSingletonScene<GameplayController>.Instance.flyingSpeed = 0.16f;
		StudioSingletonScene<GameplayController>.Instance.shootGap = 0.4f;
		StudioSingletonScene<GameplayController>.Instance.loadingBubbleTime = 0.38f;
		StudioSingletonScene<GameplayController>.Instance.loadingBubbleSwapTime = 0.35f;
		// A config Duration of 0 means a 60 second round.
		bonusLevelPlayTime = (GlobalData.GetCurrentBonusConfig().Duration == 0) ? 60 : GlobalData.GetCurrentBonusConfig().Duration;
	}

	public void ShowTopBar()
	{
		bonusSceneController.SetTopAndBottom();
		StudioSingletonScene<GameSceneController>.Instance.EnableBoostButtons = false;
	}

	public bool IsTimeOver()
	{
		// Adds the frame time on every call, so it must be called once per frame; it also
		// refreshes the timer bar and text.
		playTime += Time.deltaTime;
		bonusSceneController.UpdateTimer(playTime);
		return playTime > bonusLevelPlayTime;
	}

	public bool IsTensionTime()
	{
		// True once fewer than 11 seconds remain, e.g. at 50.5 s of a 60 s round.
		return bonusLevelPlayTime - playTime < 11;
	}

	public void OnRewardBubbleBurst(int id, Vector3 position)
	{
		// Id 11 counts a coin and 12 a boost. Id 13 takes 2 seconds off the elapsed time, which
		// extends the round. Other ids are ignored.
		switch (id)
		{
			case 11:
				coinCollected++;
				bonusSceneController.OnCoinCollected(coinCollected, position);
				break;
			case 12:
				boostCollected++;
				bonusSceneController.OnBoostCollected(boostCollected, position);
				break;
			case 13:
				playTime -= 2;
				bonusSceneController.OnTimeCollected(position);
				break;
		}
	}

	public void BonusLevelComplete()
	{
		StartCoroutine(_BonusLevelComplete());
	}

	IEnumerator _BonusLevelComplete()
	{
		GameplayController gamePlay = StudioSingletonScene<GameplayController>.Instance;
		gamePlay.gameEnded = true;
		gamePlay.IsGameTouchActive = false;
		gamePlay.HideFlyingBubbles();
		gamePlay._shootArrow.gameObject.SetActive(false);
        // Rewards are saved here, before any wait, so they are already stored when the effects
        // below begin.
        StudioSingleton<BonusLevelManager>.Instance.EndBonusLevel(coinCollected, boostCollected);
		gamePlay.canon.ResetCanon();
		gamePlay._usingArrow = false;
		StudioSingletonScene<GameplayAnimReporter>.Instance.Normal();
		
		yield return null;
		textEffect.Win();
		gamePlay._shootArrow.gameObject.SetActive(false);

		StudioSingletonScene<GameplayAnimReporter>.Instance.Win();
		// From here about 5.2 s pass: 1.2 s to the win music, 1 s to the victory sound, then 3 s
		// to the home scene.
		yield return new WaitForSeconds(1.2f);
		StudioSingletonSafe<BgMusicManager>.Instance.PlayWinClip();

		yield return new WaitForSeconds(1);

		StudioSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(StudioRandom.pickRandom(StudioSingletonSafe<BaseManager>.Instance.ingameEffect.victory));

		yield return new WaitForSeconds(3);

		StudioSingletonScene<GameSceneController>.Instance.GoToHomeScene();
	}
}
