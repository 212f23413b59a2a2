/*
 * Holds the levels at which gates, boosts, themes, animals and new ball types become available. It
 * answers unlock questions by comparing these levels with the player's highest unlocked level.
 * Initialize fills the gate list and builds each item-to-level map plus a level-to-item reverse
 * map, so it must run before any query that reads a reverse map or the gate list. IsUnlocked
 * compares an item's level with MaxLevelUnlocked, while the ToUnlock methods find which item, if
 * any, unlocks at one exact level. Gate methods treat gate index i as level 20*(i+1)+1 and use
 * LevelSelectController.NewUnlockedLevel to detect a gate opening right now.
 */
using Studio;
using System.Collections.Generic;
using System.Linq;

public class UnlockManager : StudioSingleton<UnlockManager>
{

	/// <summary>
	/// Boundary levels of the world gates, one per WORLD_SIZE levels: 21, 41, 61 and so on. The
	/// list index is the gate or region index used by every gate method.
	/// </summary>
	private List<int> gateLevels = new List<int>();
	public List<NewBall> newBalls = new List<NewBall>();
	/// <summary>
	/// Unlock level per item. An item at level 0 counts as unlocked from the start because
	/// MaxLevelUnlocked is never below 1.
	/// </summary>
	public Dictionary<RescueBirdTheme, int> babyBirdThemeUnlockMap;
	/// <summary>
	/// Level-to-item lookups built by Initialize from the forward maps. They hold only positive
	/// levels, so items at level 0 are never reported as newly unlocking.
	/// </summary>
	private Dictionary<int, RescueBirdTheme> babyBirdThemeUnlockReverseMap;
	public Dictionary<CharacterTheme, int> characterThemeUnlockMap;
	private Dictionary<int, CharacterTheme> characterThemeUnlockReverseMap;
	public Dictionary<EnemyTheme, int> dragonThemeUnlockMap;
	private Dictionary<int, EnemyTheme> dragonThemeUnlockReverseMap;
	public Dictionary<Animals, int> animalUnlockMap;
	private Dictionary<int, Animals> animalUnlockReverseMap;
	public Dictionary<BoostType, int> boostUnlockMap;
	private Dictionary<int, BoostType> boostUnlockReverseMap;

	/// <summary>
	/// Players who have spent money in app, or who are in ad tier 5 or above, first see ads at
	/// DRAGON_DOUBLE_BOSS_GAP (100). Everyone else sees them from AD_LEVEL (15).
	/// </summary>
	public static int MIN_LEVEL_FOR_AD
	{
		get
		{	
			if (LocalAnalytics.Instance.GetDollarsInAppPurchase() > 0 || AdvManager.Instance.GlobalTierValue >= 5)
			{
				return DRAGON_DOUBLE_BOSS_GAP;
			}

			return AD_LEVEL;
		}
	}

	public const float AD_INITIAL_DELAY = 1;

	public const int SaleButtonUnlockLevel = 8;
	public const int ShowAdMapPopup = 5;
	public const int LocalGiftUnlockLevel = 6;
	public const int InAppProductUnlockLevel = 11;
	public const int SpinWheelUnlockLevel = 10;
	public const int QuestUnlockLevel = 20;
	public const int MIN_COLOR_SHUFFLE_LEVEL = 25;
	public const int FB_INVITE_LEVEL = 30;
	public const int SOCIAL_REWARD_LEVEL = 40;
	public const int REWARDED_VIDEO_BUTTON_LEVEL = 20;
	public const int MIN_FB_INVITE_POPUP_LEVEL = 20;
	public const int MIN_FB_CONNECT_POPUP_LEVEL = 299;
	public const int CrossPromoteLevelGame = 210;
	public const int DIRECT_APP_STORE_LEVEL = 35;
	public const int GOOGLE_EXTERNAL_PERMISSION_LEVEL = 31;



	/// <summary>
	/// Constants are resolved at compile time, so AD_LEVEL and DRAGON_DOUBLE_BOSS_GAP can be used
	/// here even though they are declared further down.
	/// </summary>
	public static readonly List<int> IOS_NATIVE_RATE_LEVELS = new List<int>()
	{
		AD_LEVEL,
		FB_INVITE_LEVEL,
		51,
		DRAGON_DOUBLE_BOSS_GAP,
		200,
		300,
		400,
		500,
		600,
		700,
		800,
		900,
		1000,
		1250,
		1500,
		2000
	};

	public static readonly Dictionary<int, int> LEVEL_TIPS = new Dictionary<int, int>()
	{
		{
			171,
			0
		}
	};
	public const int AD_LEVEL = 15;

	public const int CrossPromoteLevelMap = 9999;

	public static readonly List<int> RATE_LEVELS = new List<int>() { 
		10, 20, FB_INVITE_LEVEL, SOCIAL_REWARD_LEVEL, 52, DRAGON_DOUBLE_BOSS_GAP, 200, 300,
		501, 700, 1000, 1500, 2000,
	};

	public const int NO_ADS_OBJECT_LEVEL = 0;

	public static readonly List<int> WELCOME_PACK_LEVEL = new List<int> { 14, 22};

	/// <summary>
	/// Number of levels per world; Initialize spaces the gates by this value.
	/// </summary>
	public const int WORLD_SIZE = 20;

	public const int UNIQUE_WORLDS = 10;

	public const float WORLD_SPRITE_SIZE = 15.36004f;

	public const int DRAGON_GAP = 20;

	public const int DRAGON_MINI_BOSS_GAP = 50;

	public const int DRAGON_DOUBLE_BOSS_GAP = 100;
	/// <summary>
	/// Every map is replaced on each call, but gateLevels is only appended to, so a second call
	/// would leave 272 gates. Reverse maps are filled with Dictionary.Add, which throws on a
	/// duplicate key. Two items of one kind must therefore never share the same positive unlock
	/// level.
	/// </summary>
	public void Initialize()
	{
		// i from 1 to 136 gives gates at 21, 41, …, 2721.
		for (var i = 1; i <= 136; i++)
		{
			ValidateEditor(WORLD_SIZE*i+1);
			gateLevels.Add(WORLD_SIZE*i+1);
		}

		characterThemeUnlockMap = new Dictionary<CharacterTheme, int>()
			{
				{CharacterTheme.Random, 0},
				{CharacterTheme.PlrCharacter_1, 0},
				{CharacterTheme.PlrCharacter_2, 51},
			};

		dragonThemeUnlockMap = new Dictionary<EnemyTheme, int>()
			{
				{EnemyTheme.Random, 0},
				{EnemyTheme.Minion_First, 20},
				{EnemyTheme.Minion_Second, 40},
				{EnemyTheme.Minion_Third, 60},
				{EnemyTheme.MiniBoss, 80},
				{EnemyTheme.Boss, 100}

			};

		boostUnlockMap = new Dictionary<BoostType, int>()
			{
				{BoostType.Bomb, 7},
				{BoostType.Magic, 22},
				{BoostType.Arrow, 42},
				{BoostType.ThreeBubbles, 82},
				{BoostType.PlusBalls, 142},
				{BoostType.Snake, 202},
				{BoostType.RowBomb, 292},
			};

		babyBirdThemeUnlockMap = new Dictionary<RescueBirdTheme, int>()
			{
				{RescueBirdTheme.Attacking_Bird_First, 0},
				{RescueBirdTheme.FlyAway_Bird_Pink, 0},
				{RescueBirdTheme.FlyAway_Bird_Green, 0},
				{RescueBirdTheme.FlyAway_Bird_Yellow, 0},
				{RescueBirdTheme.FlyAway_Bird_Purple, 0},
				{RescueBirdTheme.FlyAway_Bird_Blue, 0},
				{RescueBirdTheme.FlyAway_Bird_Red, 0},

				{RescueBirdTheme.Attacking_Bird_Second, 9998},
				{RescueBirdTheme.Bird_DarkGreen_Obsolete, 9997},
				{RescueBirdTheme.Bird_LightGreen_Obsolete, 9996},
			};

		animalUnlockMap = new Dictionary<Animals, int>()
			{
				{Animals.AniObsolete1, 0},
				{Animals.AniObsolete2, 0},
				{Animals.AniObsolete3, 0},
				{Animals.AniObsolete4, 0},
				{Animals.Bg_Creature_1, 7454},
				{Animals.Bg_Creature_2, 7455},
				{Animals.Bg_Creature_3, 7456},
				{Animals.Bg_Creature_4, 7457},
			};

		newBalls = new List<NewBall>
			{
				new NewBall(AD_LEVEL, BubbleType.BLACK_STONE),
				new NewBall(10, BubbleType.THUNDERBALL),
				new NewBall(23, BubbleType.STAR_BUBBLE),
				new NewBall(28, BubbleType.FROST_BUBBLE),
				new NewBall(45, BubbleType.STONE_BUBBLE),
				new NewBall(51, BubbleType.MUSHROOM),
				new NewBall(43, BubbleType.SKELETON_BUBBLE),
				new NewBall(119, BubbleType.SMILEY_BUBBLE),
			};

		babyBirdThemeUnlockReverseMap = new Dictionary<int, RescueBirdTheme>();
		foreach (KeyValuePair<RescueBirdTheme, int> babyBirdThemeUnlock in babyBirdThemeUnlockMap)
		{
			ValidateEditor(babyBirdThemeUnlock.Value);
			if (babyBirdThemeUnlock.Value > 0)
			{
				babyBirdThemeUnlockReverseMap.Add(babyBirdThemeUnlock.Value, babyBirdThemeUnlock.Key);
			}
		}

		characterThemeUnlockReverseMap = new Dictionary<int, CharacterTheme>();
		foreach (KeyValuePair<CharacterTheme, int> characterThemeUnlock in characterThemeUnlockMap)
		{
			ValidateEditor(characterThemeUnlock.Value);
			if (characterThemeUnlock.Value > 0)
			{
				characterThemeUnlockReverseMap.Add(characterThemeUnlock.Value, characterThemeUnlock.Key);
			}
		}

		dragonThemeUnlockReverseMap = new Dictionary<int, EnemyTheme>();
		foreach (KeyValuePair<EnemyTheme, int> dragonBoostUnlock in dragonThemeUnlockMap)
		{
			ValidateEditor(dragonBoostUnlock.Value);
			if (dragonBoostUnlock.Value > 0)
			{
				dragonThemeUnlockReverseMap.Add(dragonBoostUnlock.Value, dragonBoostUnlock.Key);
			}
		}

		animalUnlockReverseMap = new Dictionary<int, Animals>();
		foreach (KeyValuePair<Animals, int> animalUnlock in animalUnlockMap)
		{
			if (animalUnlock.Key == Animals.AniObsolete3 || animalUnlock.Key == Animals.AniObsolete2 || animalUnlock.Key == Animals.AniObsolete1 || animalUnlock.Key == Animals.AniObsolete4)
			{
				ValidateEditor(animalUnlock.Value);
			}
			if (animalUnlock.Value > 0)
			{
				animalUnlockReverseMap.Add(animalUnlock.Value, animalUnlock.Key);
			}
		}

		boostUnlockReverseMap = new Dictionary<int, BoostType>();
		foreach (KeyValuePair<BoostType, int> boostUnlock in boostUnlockMap)
		{
			ValidateEditor(boostUnlock.Value);

			if (boostUnlock.Value > 0)
			{
				boostUnlockReverseMap.Add(boostUnlock.Value, boostUnlock.Key);
			}
		}
	}

	private void ValidateEditor(int level)
	{

	}

	/// <summary>
	/// Returns false when the map is not built yet or the animal has no entry. Otherwise it
	/// compares the animal's level with MaxLevelUnlocked; for example, Bg_Creature_1 needs a
	/// MaxLevelUnlocked of at least 7454.
	/// </summary>
	public bool IsUnlocked(Animals anim)
	{
		return (animalUnlockMap != null &&
				animalUnlockMap.ContainsKey(anim) &&
				animalUnlockMap[anim] <= MaxLevelUnlocked);
	}

	public bool IsUnlocked(RescueBirdTheme babyBirdTheme)
	{
		return (babyBirdThemeUnlockMap != null &&
				babyBirdThemeUnlockMap.ContainsKey(babyBirdTheme) &&
				babyBirdThemeUnlockMap[babyBirdTheme] <= MaxLevelUnlocked);
	}

	public bool IsUnlocked(CharacterTheme characterTheme)
	{
		return (characterThemeUnlockMap != null &&
				characterThemeUnlockMap.ContainsKey(characterTheme) &&
				characterThemeUnlockMap[characterTheme] <= MaxLevelUnlocked);
	}

	public bool IsUnlocked(EnemyTheme dragon)
	{
		return (dragonThemeUnlockMap != null &&
				dragonThemeUnlockMap.ContainsKey(dragon) &&
				dragonThemeUnlockMap[dragon] <= MaxLevelUnlocked);
	}

	/// <summary>
	/// With MaxLevelUnlocked 22, Bomb (7) and Magic (22) count as unlocked, but Arrow (42) does
	/// not.
	/// </summary>
	public bool IsUnlocked(BoostType boost)
	{
		return (boostUnlockMap != null &&
				boostUnlockMap.ContainsKey(boost) &&
				boostUnlockMap[boost] <= MaxLevelUnlocked);
	}

	/// <summary>
	/// Scans the boost map in order. A type with no entry gets NO_ADS_OBJECT_LEVEL, which is 0.
	/// </summary>
	public int GetBoosterUnlockLevel(BoostType type)
	{
		foreach (KeyValuePair<BoostType, int> kvPair in boostUnlockMap)
		{
			if (kvPair.Key == type)
			{
				return kvPair.Value;
			}
		}
		return NO_ADS_OBJECT_LEVEL;
	}

	/// <summary>
	/// Returns the animal whose unlock level equals level exactly, or None. With unlockOneTimeOnly
	/// the match also needs level to equal MaxLevelUnlocked, so the item is reported only while the
	/// player is on that level. The reverse map is null until Initialize runs.
	/// </summary>
	public Animals ToUnlockAnimal(int level, bool unlockOneTimeOnly = false)
	{
		if (animalUnlockReverseMap.ContainsKey(level) &&
			(!unlockOneTimeOnly || level == MaxLevelUnlocked))
		{
			return animalUnlockReverseMap[level];
		}
		return Animals.None;
	}

	public RescueBirdTheme ToUnlockBabyBirdTheme(int level, bool unlockOneTimeOnly = false)
	{
		if (babyBirdThemeUnlockReverseMap.ContainsKey(level) &&
			(!unlockOneTimeOnly || level == MaxLevelUnlocked))
		{
			return babyBirdThemeUnlockReverseMap[level];
		}
		return RescueBirdTheme.None;
	}

	public CharacterTheme ToUnlockCharacterTheme(int level, bool unlockOneTimeOnly = false)
	{
		if (characterThemeUnlockReverseMap.ContainsKey(level) &&
			(!unlockOneTimeOnly || level == MaxLevelUnlocked))
		{
			return characterThemeUnlockReverseMap[level];
		}
		return CharacterTheme.None;
	}

	public EnemyTheme ToUnlockDragonTheme(int level, bool unlockOneTimeOnly = false)
	{
		if (dragonThemeUnlockReverseMap.ContainsKey(level) &&
			(!unlockOneTimeOnly || level == MaxLevelUnlocked))
		{
			return dragonThemeUnlockReverseMap[level];
		}
		return EnemyTheme.None;
	}

	/// <summary>
	/// ToUnlockBoost(42) returns Arrow, and ToUnlockBoost(43) returns None, because only exact
	/// levels match.
	/// </summary>
	public BoostType ToUnlockBoost(int level, bool unlockOneTimeOnly = false)
	{
		if (boostUnlockReverseMap.ContainsKey(level) &&
			(!unlockOneTimeOnly || level == MaxLevelUnlocked))
		{
			return boostUnlockReverseMap[level];
		}
		return BoostType.None;
	}

	/// <summary>
	/// An index out of range logs an error and reports the gate as locked. Gate 0 opens once
	/// MaxLevelUnlocked reaches 21.
	/// </summary>
	public bool IsGateUnlocked(int myIndex)
	{
		if (myIndex >= gateLevels.Count || myIndex < 0)
		{
			StudioLog.Error("Invalid gate index: " + myIndex);
			return false;
		}
		return gateLevels[myIndex] <= MaxLevelUnlocked;
	}

	/// <summary>
	/// True only when this gate's level is the level LevelSelectController just unlocked and that
	/// level is also the player's maximum. For example, gate 1 (level 41) qualifies when
	/// NewUnlockedLevel and MaxLevelUnlocked are both 41.
	/// </summary>
	public bool AmUnlocking(int myIndex)
	{
		if (myIndex >= gateLevels.Count || myIndex < 0)
		{
			StudioLog.Error("Invalid gate index: " + myIndex);
			return false;
		}
		return (gateLevels[myIndex] == LevelSelectController.NewUnlockedLevel)
			&& LevelSelectController.NewUnlockedLevel == MaxLevelUnlocked;
	}

	/// <summary>
	/// Scans every gate and stops at the first one AmUnlocking accepts.
	/// </summary>
	public bool IsAnyAchievementBoxToReward()
	{
		for (int i = 0; i < gateLevels.Count; i++)
		{
			if (AmUnlocking(i))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsAnyGateToUnlock()
	{
		for (var i = 0; i < gateLevels.Count; i++)
		{
			if (AmUnlocking(i))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// True when an animal unlocks exactly at level and level is also the player's current maximum.
	/// </summary>
	public bool IsAnyAnimalUnlocking(int level)
	{
		return !(ToUnlockAnimal(level, true) == Animals.None);
	}

	public bool IsAnyBoostUnlocking(int level)
	{
		return !(ToUnlockBoost(level, true) == BoostType.None);
	}

	/// <summary>
	/// The region is the index of the first gate above level, so levels 1–20 give 0 and levels
	/// 21–40 give 1. Levels at or beyond the last gate (2721) log a warning and fall into the last
	/// region, 135.
	/// </summary>
	public int GetMyRegion(int level)
	{
		for (int i = 0; i < gateLevels.Count; i++)
		{
			if (level < gateLevels[i])
			{
				return i;
			}
		}
		UnityEngine.Debug.LogWarning("GetMyRegion = " + level);
		return gateLevels.Count - 1;
	}

	/// <summary>
	/// Index of the first gate still above MaxLevelUnlocked, or -1 once every gate is open.
	/// </summary>
	public int GetFirstLockedGateRegion()
	{
		for (var i = 0; i < gateLevels.Count; i++)
		{
			if (gateLevels[i] > MaxLevelUnlocked)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Index of the gate that AmUnlocking says is opening right now, or -1 if none is.
	/// </summary>
	public int GetUnlockingGateRegion()
	{
		for (int i = 0; i < gateLevels.Count; i++)
		{
			if (AmUnlocking(i))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Highest level the camera may reach: one below the first locked gate, capped at MAXLEVEL.
	/// With MaxLevelUnlocked 30, the first locked gate is 41, so the result is 40. With every gate
	/// open, the result is MAXLEVEL.
	/// </summary>
	public int GetCamLockLevel()
	{
		for (int i = 0; i < gateLevels.Count; i++)
		{
			if (gateLevels[i] > MaxLevelUnlocked)
			{
				return UnityEngine.Mathf.Min(LevelSelectController.MAXLEVEL, gateLevels[i] - 1);
			}
		}
		return LevelSelectController.MAXLEVEL;
	}

	/// <summary>
	/// The saved value is clamped to 1..MAXLEVEL, so a saved 0 or a negative number reads as level
	/// 1.
	/// </summary>
	public int MaxLevelUnlocked
	{
		get { return UnityEngine.Mathf.Clamp(LevelPlayerPrefs.GetMaxUnlockedLevel(), 1, LevelSelectController.MAXLEVEL); }
	}

	/// <summary>
	/// PlrCharacter_1 is always a candidate, and the others join only if unlocked. A theme with no
	/// entry in characterThemeUnlockMap fails IsUnlocked. With the map Initialize builds, only
	/// PlrCharacter_1 and PlrCharacter_2 (from level 51) can be picked.
	/// </summary>
	public CharacterTheme GetRandomUnlockedCharacter()
	{
		List<CharacterTheme> themes = new List<CharacterTheme>();

		themes.Add(CharacterTheme.PlrCharacter_1);
		if (UnlockManager.Instance.IsUnlocked(CharacterTheme.PlrCharacter_5))
		{
			themes.Add(CharacterTheme.PlrCharacter_5);
		}
		if (UnlockManager.Instance.IsUnlocked(CharacterTheme.PlrCharacter_3))
		{
			themes.Add(CharacterTheme.PlrCharacter_3);
		}
		if (UnlockManager.Instance.IsUnlocked(CharacterTheme.PlrCharacter_4))
		{
			themes.Add(CharacterTheme.PlrCharacter_4);
		}
		if (UnlockManager.Instance.IsUnlocked(CharacterTheme.PlrCharacter_2))
		{
			themes.Add(CharacterTheme.PlrCharacter_2);
		}

		if (UnlockManager.Instance.IsUnlocked(CharacterTheme.PlrCharacter_6))
		{
			themes.Add(CharacterTheme.PlrCharacter_6);
		}

		return StudioRandom.pickRandom(themes);
	}
}
