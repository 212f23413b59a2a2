/*
 * Sells and then applies the level-up boost during gameplay. A click opens a purchase dialog and
 * pauses touch input until one second after the dialog closes. While level-up is active, Update
 * keeps the shot count at the controller's minimum. It also replaces a loaded ordinary bubble with
 * a random booster bubble from a list that depends on unlocks.
 */
using System.Collections;
using System.Collections.Generic;
using Studio;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpButton : StudioButtonInteractable
{
	private List<int> ValidBoosters;

	public GameplayController controller
	{
		get
		{
			return StudioSingletonScene<GameplayController>.Instance;
		}
	}

	private int minBalls
	{
		get
		{
			return controller.levelUpMinBalls;
		}
	}

	protected override void OnClick()
	{
		base.OnClick();
		if (!LevelSelectController.UsingLevelUp && controller.IsGameActive())
		{
			// The dialog is offered only when level-up is not already active and the game is
			// running; nothing else changes if the call returns null.
			IStudioDialog studioDialog = StudioSingleton<BuyDialog>.Instance.BuyItem(StudioSingleton<BuyDialog>.Instance.GetProbableLevelUpSku(), null, null, true, "LevelUpButton");
			if (studioDialog != null)
			{
				controller.IsGameTouchActive = false;
				controller.RefreshLevelUpMinBalls();
				studioDialog.SubscribeClosed(delegate
				{
					StartCoroutine(ActivateScreen());
				});
			}
		}
	}

	private IEnumerator ActivateScreen()
	{
		yield return new WaitForSeconds(1f);
		controller.IsGameTouchActive = true;
	}

	private void Start()
	{
		ValidBoosters = new List<int>();
		// Ids 20 and 19 are always candidates; 23 and 24 join once Fireball and Snake are
		// unlocked.
		ValidBoosters.Add(20);
		ValidBoosters.Add(19);
		if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Fireball))
		{
			ValidBoosters.Add(23);
		}
		if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Snake))
		{
			ValidBoosters.Add(24);
		}
	}

	private void Update()
	{
		if (LevelSelectController.UsingLevelUp && controller.IsGameTouchable())
		{
			base.button.interactable = false;
			if (controller.remainBubbleShoot < minBalls)
			{
				controller.remainBubbleShoot = minBalls;
			}
			if (controller.HasLoadedBubble() && !controller.HasLoadedBoostBall(ValidBoosters))
			{
				int id = ValidBoosters.pickRandom();
				StudioSingletonScene<GameplayController>.Instance.LoadBoostBubble(GetBoostType(id), 2f);
			}
		}
	}

	private BoostType GetBoostType(int bubbleId)
	{
		// Maps 19 to Lightning, 20 to Star, 23 to Fireball and any other id to Snake.
		return (bubbleId != 19) ? ((bubbleId != 20) ? ((bubbleId != 23) ? BoostType.Snake : BoostType.Fireball) : BoostType.Star) : BoostType.Lightning;
	}
}
