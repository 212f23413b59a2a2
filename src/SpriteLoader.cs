/*
 * Holds a scene-wide catalogue of sprites and prefabs assigned in the Inspector, grouped into
 * serializable nested classes so related references form one foldout. Lookup methods map game
 * enums, such as bubble, boost, character, bird, enemy and gift types, to the matching sprite with
 * plain switches; unmapped values give null, some after logging an error. GetLevel turns a level
 * into a region index through UnlockManager, takes that region's GameView, and returns the level
 * button theme set whose theme matches. GetLevelUpIcon chooses among the level-up sprites by which
 * boosts are unlocked.
 */
using Google2u;
using Studio;
using UnityEngine;

public class SpriteLoader : StudioSingletonSafe<SpriteLoader>
{
    /// <summary>
    /// GameObject prefab references for map buttons and effects, exposed through the effects field;
    /// no method in this class reads them.
    /// </summary>
    [System.Serializable]
    public class Effects
    {
        public GameObject PowerMapButton;
        public GameObject DragonDeathEffect;
        public GameObject gateWall;

        public GameObject minionMapButton1;
        public GameObject minionMapButton2;
        public GameObject minionMapButton3;
        public GameObject miniBossMapButton;
        public GameObject doubleBossMapButton;

        public GameObject minionMapButtonDestroyed1;
        public GameObject minionMapButtonDestroyed2;
        public GameObject minionMapButtonDestroyed3;
        public GameObject miniBossMapButtonDestroyed;
        public GameObject doubleBossMapButtonDestroyed;
    }

    [System.Serializable]
    public class BoostButtonSprites
    {
        /// <summary>
        /// The locked sprite has no case in GetBoostButtonSprite, so it is only reachable by
        /// reading the field directly.
        /// </summary>
        public Sprite locked, arrow, color, bomb, peek, threebubble, doubleScore, pluballs, snake, fireball, splash, rowbomb;
    }

    [System.Serializable]
    public class BoostIconSprites
    {
        /// <summary>
        /// GetBoostIconSprite reads bomp for the Bomb boost; unlike the button set, this set has no
        /// locked sprite.
        /// </summary>
        public Sprite arrow, color, bomp, peek, threebubble, doubleScore, pluballs, snake, fireball, splash, rowbomb;
    }

    [System.Serializable]
    public class QuestBoostIconSprites
    {
        /// <summary>
        /// The locked sprite is GetQuestGiftIcon's fallback for gift types it does not map.
        /// </summary>
        public Sprite arrow, color, bomb, peek, threebubble, doubleScore, plusballs, snake, fireball, goldGems, life, locked;
    }

    [System.Serializable]
    public class GemSprites
    {
        /// <summary>
        /// Filled in through the inAppItems field; no method here reads it.
        /// </summary>
        public Sprite goldIcon, goldSmall, goldMedium, goldLarge, goldExtraLarge, goldExtraExtraLarge;
    }

    [System.Serializable]
    public class PackSprites
    {
        public Sprite welcome, premium, independence, christmas;
    }

    [System.Serializable]
    public class ItemSprites
    {
        public Sprite life;
        /// <summary>
        /// GetLevelUpIcon indexes entries 0, 1 and 2, so the array needs at least three sprites.
        /// </summary>
        public Sprite[] levelUp;
    }

    [System.Serializable]
    public class Frames
    {
        /// <summary>
        /// Reached only through the frames field; no lookup here reads it.
        /// </summary>
        public Sprite defaultFrame, invitableFrame;
    }

    [System.Serializable]
    public class OtherSprites
    {
        /// <summary>
        /// Reached only through the others field.
        /// </summary>
        public Sprite giftBox, adminGift, warningIcon, leaderboardStar, invitableStar, questStar, winnerCrown, comingSoon, purchaseFailed, bubbleHeart, inviteFriends, bonusLevelCoin, bonusLevelTimer;
    }

    [System.Serializable]
    public class BubbleHelpSprites
    {
        /// <summary>
        /// Used by two fields: bubbleSprites needs all eight sprites, while specialbubbleSprites is
        /// only read for thunderBall, starBubble, skeletonBubble and smileyBubble.
        /// </summary>
        public Sprite thunderBall, blackStone, frostBubble, starBubble, skeletonBubble, stoneBubble, mushroom, smileyBubble;
    }

    [System.Serializable]
    public class AnimalIcons
    {
        /// <summary>
        /// Mapped from Animals.Bg_Creature_1 to Bg_Creature_4 by GetAnimalIcon.
        /// </summary>
        public Sprite creature_1, creature_2, creature_3, creature_4;
    }

    [System.Serializable]
    public class RescueBirdsIcons
    {
        /// <summary>
        /// GetBabyBirdIcon maps the two obsolete bird themes to birdyDarkGreen and birdyLightGreen,
        /// so those sprites still need values.
        /// </summary>
        public Sprite birdyBlue, birdyDarkGreen, birdyGreen, birdyRed, birdyYellow, birdyLightGreen, birdyPink, birdyPurple, attackingBirdFirst, attackingBirdSecond;
    }

    [System.Serializable]
    public class EnemyIcons
    {
       /// <summary>
       /// Read through dragonIcon by GetDragonIcon, one sprite per EnemyTheme value.
       /// </summary>
       public Sprite minionFirst, minionSecond, minionThird, miniBoss, boss;
    }

    [System.Serializable]
    public class CharacterIcons
    {
        /// <summary>
        /// Used twice, for normal and crying portraits, both keyed by CharacterTheme.
        /// </summary>
        public Sprite ply_Character_1, ply_Character_2, ply_Character_3, ply_Character_4, ply_Character_5, ply_Character_6, ply_Character_7;
    }

    [System.Serializable]
    public class HostSprites
    {
        public Sprite StarEarn, CoinSpecialOffer;
    }

    [System.Serializable]
    public class MapButtonIcons
    {
        public Sprite localGift, spinWheel, quest;
    }

    /// <summary>
    /// theme is the key GetLevel compares with GameView.levelButton; the remaining sprites and
    /// prefab are returned to the caller as one set.
    /// </summary>
    [System.Serializable]
    public class LevelButtonThemeSet
    {
        public LevelButtonTheme  theme;
        public GameObject        buttonPrefab;

        public Sprite            currentLevel, lockedLevel, unlockedLevel, zeroStar, oneStar, twoStar, threeStar;
    }

    /// <summary>
    /// One entry per region; GetLevel uses only levelButton from it.
    /// </summary>
    [System.Serializable]
    public class GameView
    {
        public LevelButtonTheme levelButton;
        public WallColor        wallColor;
        public string           topBgName;
        public string           bgClipName;
    }

    public Effects                  effects;

    public BoostButtonSprites       boostButton;
    public BoostIconSprites         boostIcon;
    public GemSprites               inAppItems;
    public PackSprites              packSprites;
    public ItemSprites              itemSprites;
    public Frames                   frames;
    public BubbleHelpSprites        bubbleSprites, specialbubbleSprites;
    public AnimalIcons              animalIcon;
    public RescueBirdsIcons         babyBirdIcon;
    public CharacterIcons           characterIcon;
    /// <summary>
    /// A second CharacterIcons instance with the same layout, read by GetCharacterCryingIcon.
    /// </summary>
    public CharacterIcons           characterCryingIcon;
    public EnemyIcons               dragonIcon;
    public MapButtonIcons           mapIcon;
    public QuestBoostIconSprites    questBoostIcon;

    /// <summary>
    /// Searched by theme in GetLevel; the first matching entry wins.
    /// </summary>
    public LevelButtonThemeSet[]    levelSprites;

    public HostSprites              hostSprites;

    public OtherSprites             others;

    public Sprite emptyStar, fillStar;
    public Sprite iconStarPopUp;

    /// <summary>
    /// Indexed by the region number from UnlockManager.GetMyRegion, so the order must follow the
    /// region order.
    /// </summary>
    public GameView[] views;

    public LevelButtonThemeSet GetLevel(int level)
    {
        int index = StudioSingleton<UnlockManager>.Instance.GetMyRegion(level);

        // A region outside views is logged and replaced by region 0, so a bad level still gets a
        // theme.
        if (index < 0 || index >= views.Length)
        {
            StudioLog.Error("Invalid Index: " + index + " for level : " + level);
            index = 0;
        }

        // Linear search for the first set whose theme equals the region's levelButton.
        foreach (LevelButtonThemeSet levelSprite in levelSprites)
            if (levelSprite.theme == views[index].levelButton)
                return levelSprite;

        // If no set matches, a random one is returned, so the button still renders with some
        // theme.
        return StudioRandom.pickRandom(levelSprites);
    }

    public Sprite GetBubbleSprite(BubbleType bubbleType)
    {
        switch (bubbleType)
        {
            case BubbleType.THUNDERBALL:        return bubbleSprites.thunderBall;
            case BubbleType.BLACK_STONE:        return bubbleSprites.blackStone;
            case BubbleType.FROST_BUBBLE:       return bubbleSprites.frostBubble;
            case BubbleType.STAR_BUBBLE:        return bubbleSprites.starBubble;
            case BubbleType.SKELETON_BUBBLE:    return bubbleSprites.skeletonBubble;
            case BubbleType.STONE_BUBBLE:       return bubbleSprites.stoneBubble;
            case BubbleType.MUSHROOM:           return bubbleSprites.mushroom;
            case BubbleType.SMILEY_BUBBLE:      return bubbleSprites.smileyBubble;
        }

        // Unlike the special variant below, the regular lookup logs an error before returning
        // null.
        StudioLog.Error("Unknown bubble type: " + bubbleType);
        return null;
    }

    public Sprite GetSpecialBubbleSprite(BubbleType bubbleType)
    {
        switch (bubbleType)
        {
            case BubbleType.THUNDERBALL:        return specialbubbleSprites.thunderBall;
            case BubbleType.STAR_BUBBLE:        return specialbubbleSprites.starBubble;
            case BubbleType.SKELETON_BUBBLE:    return specialbubbleSprites.skeletonBubble;
            case BubbleType.SMILEY_BUBBLE:      return specialbubbleSprites.smileyBubble;
        }

        // Frost, black stone, stone and mushroom bubbles have no special sprite and return null
        // here without logging.
        return null;
    }

    public Sprite GetBoostButtonSprite(BoostType boostType)
    {
        switch (boostType)
        {
            case BoostType.Magic:           return boostButton.color;
            case BoostType.Bomb:            return boostButton.bomb;
            case BoostType.Arrow:           return boostButton.arrow;
            case BoostType.PlusBalls:       return boostButton.pluballs;
            case BoostType.Snake:           return boostButton.snake;
            case BoostType.Fireball:        return boostButton.fireball;
            case BoostType.ThreeBubbles:    return boostButton.threebubble;
            case BoostType.PeekUp:          return boostButton.peek;
            case BoostType.DoubleScore:     return boostButton.doubleScore;
            case BoostType.Splash:          return boostButton.splash;
            case BoostType.RowBomb:         return boostButton.rowbomb;
        }

        // Unmapped boosts return null with no log, so callers must handle a missing sprite.
        return null;
    }

    public Sprite GetBoostIconSprite(BoostType boostType)
    {
        switch (boostType)
        {
            // Same boost-to-sprite mapping as GetBoostButtonSprite but read from the boostIcon
            // set.
            case BoostType.Magic:           return boostIcon.color;
            case BoostType.Bomb:            return boostIcon.bomp;
            case BoostType.Arrow:           return boostIcon.arrow;
            case BoostType.PlusBalls:       return boostIcon.pluballs;
            case BoostType.Snake:           return boostIcon.snake;
            case BoostType.Fireball:        return boostIcon.fireball;
            case BoostType.ThreeBubbles:    return boostIcon.threebubble;
            case BoostType.PeekUp:          return boostIcon.peek;
            case BoostType.DoubleScore:     return boostIcon.doubleScore;
            case BoostType.Splash:          return boostIcon.splash;
            case BoostType.RowBomb:         return boostIcon.rowbomb;
        }

        return null;
    }

    public Sprite GetCharacterIcon(CharacterTheme character)
    {
        switch (character)
        {
            case CharacterTheme.PlrCharacter_1: return characterIcon.ply_Character_1;
            case CharacterTheme.PlrCharacter_2: return characterIcon.ply_Character_2;
            case CharacterTheme.PlrCharacter_3: return characterIcon.ply_Character_3;
            case CharacterTheme.PlrCharacter_4: return characterIcon.ply_Character_4;
            case CharacterTheme.PlrCharacter_5: return characterIcon.ply_Character_5;
            case CharacterTheme.PlrCharacter_6: return characterIcon.ply_Character_6;
            case CharacterTheme.PlrCharacter_7: return characterIcon.ply_Character_7;
        }

        // Characters outside the seven mapped themes are logged and give null.
        StudioLog.Error("GetCharacterIcon: Invalid character: " + character);
        return null;
    }

    public Sprite GetCharacterCryingIcon(CharacterTheme character)
    {
        switch (character)
        {
            case CharacterTheme.PlrCharacter_1: return characterCryingIcon.ply_Character_1;
            case CharacterTheme.PlrCharacter_2: return characterCryingIcon.ply_Character_2;
            case CharacterTheme.PlrCharacter_3: return characterCryingIcon.ply_Character_3;
            case CharacterTheme.PlrCharacter_4: return characterCryingIcon.ply_Character_4;
            case CharacterTheme.PlrCharacter_5: return characterCryingIcon.ply_Character_5;
            case CharacterTheme.PlrCharacter_6: return characterCryingIcon.ply_Character_6;
            case CharacterTheme.PlrCharacter_7: return characterCryingIcon.ply_Character_7;
        }

        StudioLog.Error("GetCharacterCryingIcon: Invalid character: " + character);
        return null;
    }

    public Sprite GetAnimalIcon(Animals animal)
    {
        switch (animal)
        {
            case Animals.Bg_Creature_1: return animalIcon.creature_1;
            case Animals.Bg_Creature_2: return animalIcon.creature_2;
            case Animals.Bg_Creature_3: return animalIcon.creature_3;
            case Animals.Bg_Creature_4: return animalIcon.creature_4;
        }

        // Unmapped animals return null without logging.
        return null;
    }

    public Sprite GetBabyBirdIcon(RescueBirdTheme babybird)
    {
        switch (babybird)
        {
            case RescueBirdTheme.FlyAway_Bird_Blue:          return babyBirdIcon.birdyBlue;
            case RescueBirdTheme.FlyAway_Bird_Red:           return babyBirdIcon.birdyRed;
            case RescueBirdTheme.FlyAway_Bird_Yellow:        return babyBirdIcon.birdyYellow;
            case RescueBirdTheme.FlyAway_Bird_Green:         return babyBirdIcon.birdyGreen;
            case RescueBirdTheme.FlyAway_Bird_Pink:          return babyBirdIcon.birdyPink;
            case RescueBirdTheme.FlyAway_Bird_Purple:        return babyBirdIcon.birdyPurple;
            case RescueBirdTheme.Attacking_Bird_First:       return babyBirdIcon.attackingBirdFirst;
            case RescueBirdTheme.Attacking_Bird_Second:      return babyBirdIcon.attackingBirdSecond;
            case RescueBirdTheme.Bird_DarkGreen_Obsolete:    return babyBirdIcon.birdyDarkGreen;
            case RescueBirdTheme.Bird_LightGreen_Obsolete:   return babyBirdIcon.birdyLightGreen;
        }

        // Every listed theme, obsolete ones included, has a sprite; other values give null.
        return null;
    }

    public Sprite GetDragonIcon(EnemyTheme dragon)
    {
        switch (dragon)
        {
            case EnemyTheme.Minion_First:   return dragonIcon.minionFirst;
            case EnemyTheme.Minion_Second:  return dragonIcon.minionSecond;
            case EnemyTheme.Minion_Third:   return dragonIcon.minionThird;
            case EnemyTheme.MiniBoss:       return dragonIcon.miniBoss;
            case EnemyTheme.Boss:           return dragonIcon.boss;
        }

        // Unmapped enemy themes return null without logging.
        return null;
    }

    public Sprite GetLevelUpIcon()
    {
        // Snake is checked before Fireball, so once Snake is unlocked entry 2 is returned whatever
        // Fireball's state; with neither unlocked, entry 0.
        if      (StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Snake))       { return StudioSingletonSafe<SpriteLoader>.Instance.itemSprites.levelUp[2]; }
        else if (StudioSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Fireball))    { return StudioSingletonSafe<SpriteLoader>.Instance.itemSprites.levelUp[1]; }
        else                                                                                { return StudioSingletonSafe<SpriteLoader>.Instance.itemSprites.levelUp[0]; }
    }

    public Sprite GetQuestGiftIcon(GiftManager.GiftType type)
    {
        switch (type)
        {
            case GiftManager.GiftType.ARROW:    return questBoostIcon.arrow;
            case GiftManager.GiftType.BOMB:     return questBoostIcon.bomb;
            case GiftManager.GiftType.COLORFUL: return questBoostIcon.color;
            case GiftManager.GiftType.PLUSBALL: return questBoostIcon.plusballs;
            case GiftManager.GiftType.SNAKE:    return questBoostIcon.snake;
            case GiftManager.GiftType.GEMS:     return questBoostIcon.goldGems;
            case GiftManager.GiftType.LIFE:     return questBoostIcon.life;
        }

        // JACKPOT has no case here, so it is logged and shown with the locked sprite.
        StudioLog.Error("GiftManager.GetQuestGiftIcon: Unknown gift Icon : " + type);
        return questBoostIcon.locked;
    }
}
