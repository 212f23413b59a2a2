/*
 * Fills a help panel, when it is enabled, with whatever the current level unlocks. The checks run
 * in a fixed priority: a specific dragon theme, then a walking animal, a flying animal, a flying
 * baby-bird theme, a boost, and otherwise a random fly-away bird. Characters are shown through
 * CharactersUI. A boost instead puts its icon into the blinker, so the blinker is resolved before
 * anything else.
 */
using UnityEngine;
using Google2u;
using Studio;
using rowIds = Google2u.Localization.rowIds;

public class BirdHelp : MonoBehaviour
{
	public ImageBlinker blinker;
	public StudioText	t1;
	public StudioText	t2;
	public StudioText	heading;

	public void Set(ImageBlinker blink)
	{
		blinker = blink;
		// Falls back to the ImageBlinker on this GameObject when none is given.
		if (blinker == null)
			blinker = GetComponent<ImageBlinker>();
	}

	void OnEnable()
	{
		if (blinker == null)
			blinker = GetComponent<ImageBlinker>();

		// All four lookups use the current level. Only the first branch below whose check passes
		// is shown, so a level that unlocks both a dragon and a boost shows the dragon.
		EnemyTheme specific = (EnemyTheme)UnlockManager.Instance.ToUnlockDragonTheme(GlobalData.GetCurrentLevel(), true);
		Animals animal = UnlockManager.Instance.ToUnlockAnimal(GlobalData.GetCurrentLevel(), true);
		RescueBirdTheme bird = UnlockManager.Instance.ToUnlockBabyBirdTheme(GlobalData.GetCurrentLevel(), true);
		BoostType boost = UnlockManager.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel(), true);

		if (specific.IsSpecific())
		{
			CharactersUI.Instance.Show(specific);
			t1.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_DRAGON_1));
			t2.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_DRAGON_2));
			heading.Set(specific.GetName());
		}
		else if (animal.IsWalkAnimal())
		{
			CharactersUI.Instance.Show(animal);
			t1.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_ANIMAL_1));
			t2.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_ANIMAL_2));
			heading.Set(animal.GetName());
		}
		else if (animal.IsFlyBird())
		{
			CharactersUI.Instance.Show(animal);
			t1.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_ANIMAL_BIRD_1));
			t2.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_ANIMAL_BIRD_2));
			heading.Set(animal.GetName());
		}
		else if (bird.IsFlyBird())
		{
			CharactersUI.Instance.Show(bird);
			t1.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_BABY_BIRDS_FLY_1));
			t2.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_BABY_BIRDS_FLY_2));
			heading.Set(bird.GetName());
		}
		else if (boost.IsSpecific())
		{
			blinker.images = new Sprite[]{ SpriteLoader.Instance.GetBoostIconSprite(boost) };
			t1.Set(boost.GetDescription());
			// A boost has a single description line, so the second text is cleared.
			t2.Set(string.Empty);
			heading.Set(boost.GetName());
		}
		else
		{
			RescueBirdTheme random = StudioRandom.pickRandom(RescueBirdTheme.FlyAway_Bird_Pink, RescueBirdTheme.FlyAway_Bird_Green, RescueBirdTheme.FlyAway_Bird_Purple);
			CharactersUI.Instance.Show(random);
			t1.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_HELP_1));
			t2.Set(TextStrings.Get(rowIds.ID_HOW_TO_PLAY_HELP_2));
			heading.Set(random.GetName());
		}
	}
}
