// The game's enums. A theme's value 0 is None, and the value of each item is one more than its
// index in the theme's data arrays (SpineLoader).

public enum BoostType
{
    None,
    Magic,
    Bomb,
    Arrow,
    PeekUp,
    Fireball,
    Snake,
    PlusBalls,
    ThreeBubbles,
    DoubleScore,
    Splash,
    RowBomb,
    Star,
    Lightning
}

public enum BubbleType
{
    BLACK_STONE,
    THUNDERBALL,
    STAR_BUBBLE,
    FROST_BUBBLE,
    STONE_BUBBLE,
    SKELETON_BUBBLE,
    MUSHROOM,
    SMILEY_BUBBLE
}

public enum CharacterTheme
{
    None,
    PlrCharacter_1,
    PlrCharacter_2,
    PlrCharacter_3,
    PlrCharacter_4,
    PlrCharacter_5,
    PlrCharacter_6,
    PlrCharacter_7,
    Random
}

public enum EnemyTheme
{
    None,
    Minion_First,
    Minion_Second,
    Minion_Third,
    MiniBoss,
    Boss,
    Boss_Witch_Second,
    Random
}

public enum RescueBirdTheme
{
    None,
    FlyAway_Bird_Purple,
    FlyAway_Bird_Green,
    FlyAway_Bird_Pink,
    FlyAway_Bird_Blue,
    FlyAway_Bird_Red,
    FlyAway_Bird_Yellow,
    Attacking_Bird_First,
    Attacking_Bird_Second,
    Bird_DarkGreen_Obsolete,
    Bird_LightGreen_Obsolete
}

public enum Animals
{
    None,
    Bg_Creature_1,
    Bg_Creature_2,
    Bg_Creature_3,
    Bg_Creature_4,
    AniObsolete1,
    AniObsolete2,
    AniObsolete3,
    AniObsolete4
}

public enum SpecialState
{
    Cheer,
    BirdRescued,
    EnemyHit,
    Combo,
    BubbleHit,
    BubbleMiss
}

public enum WallColor
{
    BLACK,
    BLUE,
    GRAY,
    WHITE
}

public enum FaceDirection
{
    LEFT,
    RIGHT
}

public enum BabyBirdType
{
    Landing_Bird,
    Fly_Away_Bird,
    Attacking_Bird
}

/// <summary>
/// The look of a level button on the map; the scene's SpriteLoader names one per region.
/// </summary>
public enum LevelButtonTheme
{
}

/// <summary>
/// Why gems, lives or boosts were given or spent, as analytics reports it.
/// </summary>
public enum ReasonLabel
{
    Unknown,
    BonusLevelBuy,
    BoostBuy,
    Purchased,
    LifeBuy,
    FbGifts,
    SpinWheelGift,
    QuestGift,
    LocalGift,
    AchievementBoxGift,
    RateGift,
    RewardedVideo,
    SpinWheelBuy,
    FBConnect,
    AdminGift
}

public enum RewardType
{
    LIFE,
    GOLD
}

public enum RewardAction
{
    WATCH_VIDEO,
    FB_LOGIN,
    FB_INVITE,
    FB_POST,
    TWITTER_POST
}

/// <summary>
/// Where an interstitial ad may show.
/// </summary>
public enum AdLocation
{
    SPIN_WHEEL,
    QUEST_COMPLETE,
    LOCAL_GIFT,
    MENU_SCREEN,
    MAP_FORCE
}

public enum StudioQuestType
{
    BUBBLE,
    DRAGON,
    BOOST,
    STARS,
    BABY_BIRD
}

/// <summary>
/// Build indexes of the scenes: home 3, map 4, game 5. MainMenu is the map, where a level is picked.
/// </summary>
public enum SceneID
{
    mainMenu = 3,
    MainMenu = 4,
    mapScene = 4,
    Game = 5
}

/// <summary>
/// Build indexes of the home (with its intro animation), map and game scenes.
/// </summary>
public enum GameScenes
{
    ANIMATION = 3,
    MAP = 4,
    GAME = 5
}

namespace Loading
{
    public class Loading
    {
        /// <summary>
        /// The scene to open after the loading screen, by build index.
        /// </summary>
        public enum AfterLoadDestination
        {
            MAP_SCREEN = 4,
            INAPP_LVL = 5
        }
    }
}
