/*
 * Extension methods that turn game enums (boosts, enemies, player characters, background animals,
 * rescue birds) into localized display strings through TextStrings, plus checks that sort enum
 * values into groups. Name and description lookups return an empty string for values they do not
 * map. They log an error for boosts, animals and rescue birds, but not for enemy or character
 * themes.
 */
using Studio;
using Google2u;
using rowIds = Google2u.Localization.rowIds;

public static class Extensions {
	public static string GetName (this BoostType boost) {
		switch (boost) {
			case BoostType.Arrow:
				return TextStrings.Get (rowIds.ID_ARROW);

			case BoostType.Magic:
				return TextStrings.Get (rowIds.ID_MAGIC);

			case BoostType.Bomb:
				return TextStrings.Get (rowIds.ID_BOMB);

			case BoostType.PeekUp:
				return TextStrings.Get (rowIds.ID_PEEK);

			case BoostType.ThreeBubbles:
				return TextStrings.Get (rowIds.ID_THREE_BUBBLE);

			case BoostType.DoubleScore:
				return TextStrings.Get (rowIds.ID_DOUBLE_SCORE);

			case BoostType.PlusBalls:
				// The Plus Balls name is a format string filled with the extra-ball count, 5.
				return TextStrings.GetFmt (rowIds.ID_PLUS_BALLS, AppConfig.PLUS_BALLS_BOOST_BALLS);
			case BoostType.Snake:
				return TextStrings.Get (rowIds.ID_SNAKE);
			case BoostType.Fireball:
				return TextStrings.Get (rowIds.ID_FIREBALL);
			case BoostType.Splash:
				return TextStrings.Get (rowIds.ID_SPLASH);
			case BoostType.RowBomb:
				// RowBomb reads the zapper strings.
				return TextStrings.Get (rowIds.ID_ZAPPER);

			default:
				StudioLog.Error ("Unknown Boost Get Name: " + boost);
				return string.Empty;
		}
	}
	public static string GetDescription (this BoostType boost) {
		switch (boost) {
			case BoostType.Arrow:
				return TextStrings.Get (rowIds.ID_ARROW_DETAILS);

			case BoostType.DoubleScore:
				return TextStrings.Get (rowIds.ID_DOUBLE_SCORE_DETAILS);

			case BoostType.Splash:
				return TextStrings.Get (rowIds.ID_SPLASH_DETAILS);

			case BoostType.PlusBalls:
				// The details are formatted with a literal 5, the same value as
				// PLUS_BALLS_BOOST_BALLS.
				return TextStrings.GetFmt (rowIds.ID_PLUS_BALLS_DETAILS, 5);

			case BoostType.Magic:
				return TextStrings.Get (rowIds.ID_MAGIC_DETAILS);

			case BoostType.Bomb:
				return TextStrings.Get (rowIds.ID_BOMB_DETAILS);

			case BoostType.Fireball:
				return TextStrings.Get (rowIds.ID_FIREBALL_DETAILS);

			case BoostType.Snake:
				return TextStrings.Get (rowIds.ID_SNAKE_DETAILS);

			case BoostType.PeekUp:
				return TextStrings.Get (rowIds.ID_PEEK_DESCRIPTION);

			case BoostType.ThreeBubbles:
				return TextStrings.Get (rowIds.ID_THREE_BUBBLE_DETAILS);
			case BoostType.RowBomb:
				return TextStrings.Get (rowIds.ID_ZAPPER_DETAILS);
			default:
				StudioLog.Error ("Unknown Boost Get Description: " + boost);
				return string.Empty;
		}
	}
	public static string GetName (this EnemyTheme theme) {
		switch (theme) {
			case EnemyTheme.Minion_First:
				return TextStrings.Get (rowIds.ID_MINION1);
			case EnemyTheme.Minion_Second:
				return TextStrings.Get (rowIds.ID_MINION2);
			case EnemyTheme.Minion_Third:
				return TextStrings.Get (rowIds.ID_MINION3);
			case EnemyTheme.MiniBoss:
				return TextStrings.Get (rowIds.ID_MINI_BOSS);
			case EnemyTheme.Boss:
				return TextStrings.Get (rowIds.ID_DRAGON_BOSS);
			// Random has a display name, but IsSpecific gives false for it, since that accepts
			// only the concrete themes.
			case EnemyTheme.Random:
				return TextStrings.Get (rowIds.ID_RANDOM);
			default:
				return string.Empty;
		}
	}
	public static string GetName (this CharacterTheme theme) {
		switch (theme) {
			case CharacterTheme.PlrCharacter_1:
				return TextStrings.Get (rowIds.ID_PLY_CHARACTER1);
			case CharacterTheme.PlrCharacter_2:
				return TextStrings.Get (rowIds.ID_PLY_CHARACTER2);
			case CharacterTheme.PlrCharacter_3:
				return TextStrings.Get (rowIds.ID_PLY_CHARACTER3);
			case CharacterTheme.PlrCharacter_4:
				return TextStrings.Get (rowIds.ID_PLY_CHARACTER4);
			case CharacterTheme.PlrCharacter_5:
				return TextStrings.Get (rowIds.ID_PLY_CHARACTER5);
			case CharacterTheme.PlrCharacter_6:
				return TextStrings.Get (rowIds.ID_PLY_CHARACTER6);
			case CharacterTheme.PlrCharacter_7:
				return TextStrings.Get (rowIds.ID_PLY_CHARACTER7);
			// As with enemies, Random is named here but is not specific.
			case CharacterTheme.Random:
				return TextStrings.Get (rowIds.ID_RANDOM);
			default:
				return string.Empty;
		}
	}
	public static string GetName (this Animals me) {
		switch (me) {
			case Animals.Bg_Creature_1:
				return TextStrings.Get (rowIds.ID_BIRDY_BLUE_ANI);
			case Animals.Bg_Creature_2:
				return TextStrings.Get (rowIds.ID_BIRDY_BLUE_DRAWING_ANI);
			case Animals.Bg_Creature_3:
				return TextStrings.Get (rowIds.ID_BIRDY_GREEN_ANI);
			case Animals.Bg_Creature_4:
				return TextStrings.Get (rowIds.ID_BIRDY_RED_ANI);
			default:
				StudioLog.Error ("GetName Animal item theme: " + me);
				return string.Empty;
		}
	}
	public static string GetName (this RescueBirdTheme me) {
		switch (me) {
			case RescueBirdTheme.FlyAway_Bird_Pink:
				return TextStrings.Get (rowIds.ID_RESCUE_PINK);
			case RescueBirdTheme.FlyAway_Bird_Green:
				return TextStrings.Get (rowIds.ID_RESCUE_GREEN);
			case RescueBirdTheme.FlyAway_Bird_Purple:
				return TextStrings.Get (rowIds.ID_RESCUE_PURPLE);
			case RescueBirdTheme.FlyAway_Bird_Blue:
				return TextStrings.Get (rowIds.ID_RESCUE_BLUE);
			case RescueBirdTheme.FlyAway_Bird_Red:
				return TextStrings.Get (rowIds.ID_RESCUE_RED);
			case RescueBirdTheme.FlyAway_Bird_Yellow:
				return TextStrings.Get (rowIds.ID_RESCUE_YELLOW);
			case RescueBirdTheme.Attacking_Bird_First:
				return TextStrings.Get (rowIds.ID_RESCUE_ATTACK_ONE);
			case RescueBirdTheme.Attacking_Bird_Second:
				return TextStrings.Get (rowIds.ID_RESCUE_ATTACK_TWO);
			default:
				StudioLog.Error ("GetName baby bird theme: " + me);
				return string.Empty;
		}
	}
	/// <summary>
	/// True for each of the seven numbered player characters; Random and any other value give
	/// false.
	/// </summary>
	public static bool IsSpecific (this CharacterTheme character) {
		return character == CharacterTheme.PlrCharacter_4 || character == CharacterTheme.PlrCharacter_5 || character == CharacterTheme.PlrCharacter_3 || character == CharacterTheme.PlrCharacter_1 || character == CharacterTheme.PlrCharacter_2 || character == CharacterTheme.PlrCharacter_6 || character == CharacterTheme.PlrCharacter_7;
	}
	public static bool IsSpecific (this EnemyTheme dragon) {
		return dragon == EnemyTheme.Minion_First || dragon == EnemyTheme.Minion_Second || dragon == EnemyTheme.Minion_Third || dragon == EnemyTheme.MiniBoss || dragon == EnemyTheme.Boss;
	}
	/// <summary>
	/// IsWalkAnimal always returns false, so this gives the same result as IsFlyBird: true only for
	/// the four background creatures.
	/// </summary>
	public static bool IsSpecific (this Animals anim) {
		return anim.IsFlyBird () || anim.IsWalkAnimal ();
	}
	/// <summary>
	/// Rescue birds split into two groups: the two attacking birds here and the six fly-away birds
	/// in IsFlyBird.
	/// </summary>
	public static bool IsDragonBird (this RescueBirdTheme bird) {
		return bird == RescueBirdTheme.Attacking_Bird_First || bird == RescueBirdTheme.Attacking_Bird_Second;
	}
	public static bool IsFlyBird (this RescueBirdTheme bird) {
		return bird == RescueBirdTheme.FlyAway_Bird_Blue || bird == RescueBirdTheme.FlyAway_Bird_Yellow || bird == RescueBirdTheme.FlyAway_Bird_Red || bird == RescueBirdTheme.FlyAway_Bird_Purple || bird == RescueBirdTheme.FlyAway_Bird_Pink || bird == RescueBirdTheme.FlyAway_Bird_Green;
	}
	public static bool IsFlyBird (this Animals bird) {
		return bird == Animals.Bg_Creature_1 || bird == Animals.Bg_Creature_2 || bird == Animals.Bg_Creature_3 || bird == Animals.Bg_Creature_4;
	}
	public static bool IsWalkAnimal (this Animals animal) {
		return false;
	}
	/// <summary>
	/// Boosts fall into two separate sets, five pre-level and six gameplay boosts; any other value
	/// is not specific.
	/// </summary>
	public static bool IsSpecific (this BoostType boost) {
		return boost.IsPreLevelBoost () || boost.IsGameplayBoost ();
	}
	public static bool IsPreLevelBoost (this BoostType boost) {
		return boost == BoostType.DoubleScore || boost == BoostType.ThreeBubbles || boost == BoostType.Arrow || boost == BoostType.PlusBalls || boost == BoostType.Splash;
	}
	public static bool IsGameplayBoost (this BoostType boost) {
		return boost == BoostType.Magic || boost == BoostType.Bomb || boost == BoostType.PeekUp || boost == BoostType.Snake || boost == BoostType.Fireball || boost == BoostType.RowBomb;
	}
}
