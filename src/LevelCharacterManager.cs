/*
 * Chooses and spawns the level's player character and, on dragon levels, its dragon, and creates
 * baby birds on request. Awake fills any empty spawner and bird arrays from child objects. It then
 * resolves a character theme and a dragon theme from level unlocks, the player's saved preference
 * or a random unlocked choice. Each spawner whose theme matches is spawned and every other one is
 * freed. Start hides the bird prefab and face templates, so birds appear only as activated clones.
 * The chosen character and dragon are registered with the scene's GameplayAnimReporter.
 */
using Studio;
using System.Collections.Generic;
using UnityEngine;

public class LevelCharacterManager : StudioSingletonScene<LevelCharacterManager>
{
	public CharacterItemSpawner[] characters;
	public DragonItemSpawner[] dragons;
	public BabyBirdItem[] babyBirdFaces;
	public BabyBirdController babyBirdPrefab;
	public DragonItem selectedDragon;
	public CharacterItem selectedCharacter;
	public BabyBirdItem selectedBabyBird;
	public Transform[] dragonPath;

	/// <summary>
	/// Static entry point that does nothing when no manager instance exists in the scene, so
	/// callers need no null check.
	/// </summary>
	public static void SpawnBabyBirdAt(Vector3 pos, RescueBirdTheme theme)
	{
		if (StudioSingletonScene<LevelCharacterManager>.HasInstance)
		{
			StudioSingletonScene<LevelCharacterManager>.Instance.SpawnBabyBirdAtInternal(pos, theme);
		}
	}

	private void Awake()
	{
		base.Awake();
		// Each array is filled from children, inactive ones included, only when it was left empty,
		// so values assigned in the inspector take priority.
		if (characters == null || characters.Length == 0)
		{
			characters = GetComponentsInChildren<CharacterItemSpawner>(true);
		}
		if (dragons == null || dragons.Length == 0)
		{
			dragons = GetComponentsInChildren<DragonItemSpawner>(true);
		}
		if (babyBirdFaces == null || babyBirdFaces.Length == 0)
		{
			babyBirdFaces = GetComponentsInChildren<BabyBirdItem>(true);
		}
		if (babyBirdPrefab == null)
		{
			babyBirdPrefab = GetComponentInChildren<BabyBirdController>(true);
		}
		PickCharacter();
		PickDragon();
	}

	private void Start()
	{
		// The prefab and face items serve as templates: they are hidden here, and only their
		// clones are activated in play.
		babyBirdPrefab.gameObject.SetActive(false);
		foreach (BabyBirdItem babyBirdItem in babyBirdFaces)
		{
			babyBirdItem.gameObject.SetActive(false);
		}
	}

	private void SpawnBabyBirdAtInternal(Vector3 pos)
	{
		BabyBirdController babyBirdController = Object.Instantiate(babyBirdPrefab);
		babyBirdController.transform.SetParent(transform, false);
		babyBirdController.transform.position = pos;
		babyBirdController.gameObject.SetActive(true);
	}

	private BabyBirdItem PickDragonBird()
	{
		List<BabyBirdItem> list = new List<BabyBirdItem>();
		foreach (BabyBirdItem babyBirdItem in babyBirdFaces)
		{
			if (babyBirdItem.me.IsDragonBird())
			{
				list.Add(babyBirdItem);
			}
		}
		return list.pickRandom();
	}

	private void SpawnBabyBirdAtInternal(Vector3 pos, RescueBirdTheme birdTheme)
	{
		BabyBirdItem babyBirdItem = null;
		// On dragon levels the requested theme does not pick the face; a random face whose theme
		// is a dragon bird is used instead.
		if (GlobalData.IsDragonLevel())
		{
			babyBirdItem = PickDragonBird();
		}
		else
		{
			// Outside dragon levels the theme is overwritten, so the yellow face is looked up, and
			// that value is also passed to InitializeForLevel below.
			birdTheme = RescueBirdTheme.FlyAway_Bird_Yellow;
			foreach (BabyBirdItem face in babyBirdFaces)
			{
				if (face.me == birdTheme)
				{
					babyBirdItem = face;
					break;
				}
			}
		}
		// When no face matched, the error is logged and a random face from all of them is used, so
		// a bird still spawns.
		if (babyBirdItem == null)
		{
			StudioLog.Error("No bird found: " + birdTheme);
			babyBirdItem = babyBirdFaces.pickRandom();
		}
		BabyBirdController babyBirdController = Object.Instantiate(babyBirdPrefab);
		babyBirdController.InitializeForLevel(Object.Instantiate(babyBirdItem).GetComponent<BabyBirdItem>(), (int)birdTheme);
		babyBirdController.transform.SetParent(transform, false);
		babyBirdController.transform.position = pos;
		babyBirdController.gameObject.SetActive(true);
	}

	private CharacterTheme GetRandomUnlockedCharacter()
	{
		return UnlockManager.Instance.GetRandomUnlockedCharacter();
	}

	/// <summary>
	/// Minion_First is always a candidate, and Minion_Third and Minion_Second join only once
	/// unlocked, so a player with no unlocks always gets the first minion.
	/// </summary>
	private EnemyTheme GetRandomUnlockedMinionDragon()
	{
		List<EnemyTheme> list = new List<EnemyTheme>();
		list.Add(EnemyTheme.Minion_First);
		if (UnlockManager.Instance.IsUnlocked(EnemyTheme.Minion_Third))
		{
			list.Add(EnemyTheme.Minion_Third);
		}
		if (UnlockManager.Instance.IsUnlocked(EnemyTheme.Minion_Second))
		{
			list.Add(EnemyTheme.Minion_Second);
		}
		return list.pickRandom();
	}

	private void PickCharacter()
	{
		selectedCharacter = null;
		// A level that unlocks a character forces that character; otherwise the player's chosen
		// theme applies. Example: a chosen theme of Random gives a random unlocked character, and
		// a result that is still not specific falls back to PlrCharacter_4.
		CharacterTheme pickedCharTheme = UnlockManager.Instance.ToUnlockCharacterTheme(GlobalData.GetCurrentLevel());
		if (!pickedCharTheme.IsSpecific())
		{
			if (BubbleThemeManager.Instance.charTheme == CharacterTheme.Random)
			{
				pickedCharTheme = GetRandomUnlockedCharacter();
			}
			else
			{
				pickedCharTheme = BubbleThemeManager.Instance.charTheme;
			}
			if (!pickedCharTheme.IsSpecific())
			{
				pickedCharTheme = CharacterTheme.PlrCharacter_4;
			}
		}
		if (pickedCharTheme == CharacterTheme.PlrCharacter_1)
		{
			AppConfig.power_up_assign_value = 20;
		}
		else
		{
			AppConfig.power_up_assign_value = 19;
		}
		// Null entries are skipped; a matching spawner is spawned and all the others are freed.
		foreach (CharacterItemSpawner characterItemSpawner in characters)
		{
			if (characterItemSpawner != null && characterItemSpawner.me == pickedCharTheme)
			{
				selectedCharacter = characterItemSpawner.Spawn();
			}
			else if (characterItemSpawner != null)
			{
				characterItemSpawner.Free();
			}
		}
		if (selectedCharacter == null)
		{
			selectedCharacter = GetComponentInChildren<CharacterItem>(true);
			StudioLog.Error(gameObject.name + " : No character is selected ");
		}
		StudioSingletonScene<GameplayAnimReporter>.Instance.Add(selectedCharacter);
	}

	public void PickDragon()
	{
		// The previous dragon is removed from the reporter first, so calling PickDragon again
		// leaves no stale entry.
		if (selectedDragon != null)
		{
			StudioSingletonScene<GameplayAnimReporter>.Instance.Remove(selectedDragon);
			selectedDragon = null;
		}
		if (!GlobalData.IsDragonLevel())
		{
			return;
		}
		EnemyTheme pickedDragonTheme = UnlockManager.Instance.ToUnlockDragonTheme(GlobalData.GetCurrentLevel());
		// Boss levels override the unlock theme: double-boss levels take Boss_Witch_Second and
		// mini-boss levels take MiniBoss.
		if (GlobalData.IsDragonDoubleBossLevel())
		{
			pickedDragonTheme = ((!LevelSelectController.IsSecondWitchAttack) ? EnemyTheme.Boss_Witch_Second : EnemyTheme.Boss_Witch_Second);
		}
		else if (GlobalData.IsDragonMiniBossLevel())
		{
			pickedDragonTheme = EnemyTheme.MiniBoss;
		}
		if (!pickedDragonTheme.IsSpecific())
		{
			if (BubbleThemeManager.Instance.dragTheme == EnemyTheme.Random)
			{
				pickedDragonTheme = GetRandomUnlockedMinionDragon();
			}
			else
			{
				pickedDragonTheme = BubbleThemeManager.Instance.dragTheme;
			}
			if (!pickedDragonTheme.IsSpecific())
			{
				pickedDragonTheme = EnemyTheme.Minion_First;
			}
		}
		foreach (DragonItemSpawner dragonItemSpawner in dragons)
		{
			if (dragonItemSpawner != null && dragonItemSpawner.me == pickedDragonTheme)
			{
				selectedDragon = dragonItemSpawner.Spawn();
				dragonPath = dragonItemSpawner.dragonPath;
			}
			else if (dragonItemSpawner != null)
			{
				dragonItemSpawner.Free();
			}
		}
		// When no spawner matched, a random one is spawned instead and the error is logged.
		if (selectedDragon == null)
		{
			selectedDragon = dragons.pickRandom().Spawn();
			StudioLog.Error(gameObject.name + " : No dragon is unlocked ");
		}
		StudioSingletonScene<GameplayAnimReporter>.Instance.Add(selectedDragon);

    }
}
