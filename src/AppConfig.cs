/*
 * Central store of game-balance numbers: tuning constants and tables, fixed prices and product
 * rewards, and formulas that scale values by progress and spending. Level-based getters read
 * GlobalData for the current level or UnlockManager for the highest unlocked level.
 * ConfigAdjustFactor combines gem balance and purchase history into one multiplier. Several fields
 * are static and writable, so they can change at run time, as calculatePercent does with
 * bubble_burst_percent.
 */
using UnityEngine;
using Studio;
using System.Collections.Generic;
using System.Linq;

public class AppConfig {
    public static bool TEST = false;
    public static bool TEST_RESOURCES = false;
    public static bool TEST_LEVELUP = false;

    public const int INITIAL_LIFE_CAP = 4;
    /// <summary>
    /// 15 × 64 = 960 seconds.
    /// </summary>
    public const float LIFE_TIMER_SEC = 15 * 64f;

    public const int TENSION_BALLS = 6;

    public const int CONTINUE_BALLS = 9;
    public const int CONTINUE_REWARDED_VIDEO_BALLS = 2;

    public const int PLUS_BALLS_BOOST_BALLS = 5;

    public const int BONUS_TIME_ADD_SECONDS = 2;
    public const int BONUS_LEVEL_PLAY_TIME = 60;
    public const int TENSION_TIME = 11;

    public static int[] LocalGiftTime = new int[] { 450, 600, 750, 900, 1100 };
    public static int[] GoldGiftRate = new int[] { 20, 25, 25, 40 }; //rate GTE that number
    public static int[] GoldGiftLocal = new int[] { 5, 5, 6, 7, 8 };
    public static int[] GoldGiftSpinWheel = new int[] { 8, 10, 12, 13 };
    public static int[] GoldGiftQuest = new int[] { 15, 20, 20, 30 };

    public static int[] GoldGiftFbLogin = new int[] { 10, 20, 20, 25 };
    public static int[] GoldGiftFbInvite = new int[] { 10, 10, 15 };
    public static int[] GoldGiftFbTwitterPost = new int[] { 10, 10, 15 };

    public static int[] GoldGiftRewardedVideo = new int[] { 5, 5, 7 };

    /// <summary>
    /// One hour in seconds; GetBonusLevelTime scales it by the level multiplier.
    /// </summary>
    private const int BONUS_LEVEL_PLAY_GAP_SECONDS = 1 * 60 * 60;
    public const int FB_GIFT_GEM_GIFT_VALUE = 5;
    public const int FB_GIFT_LIFE_GIFT_VALUE = 1;
    public const int BASE_GOLD_VALUE = 75;

    public static int[] SPIN_WHEEL_COST = new int[] { 20, 30, 40, 50, 60, 70, 80 };

    public const int FULL_LIFE_COST = 50;

    public const int BONUS_LEVEL_COST = 50;

    public static int[] ContinueCost = new int[] { 50, 60, 70, 80, 90, 100, 110, 125 };
    public static int MAX_CONTINUE_COST = 400;
    private static Dictionary<string, int> qp;

    /// <summary>
    /// Bonus levels always get 24. Otherwise the length drops in steps as the level rises: level
    /// 750 falls in the below-1000 band and gets 18, and level 1500 or more gets 16.
    /// </summary>
    public static int GetArrowLength (int level) {
        if (GlobalData.IsBonusLevel ()) {
            return 24;
        }
        if (level < 200) {
            return 24;
        }
        if (level < 500) {
            return 20;
        }
        if (level < 1000) {
            return 18;
        }
        if (level < 1500) {
            return 17;
        }
        return 16;
    }

    /// <summary>
    /// Same banding with finer steps: bonus levels get 14, level 300 gets 5, and level 1000 or
    /// higher gets 2.
    /// </summary>
    public static int GetArrowExtenderLength (int level) {
        if (GlobalData.IsBonusLevel ()) {
            return 14;
        }
        if (level < 100) {
            return 7;
        }
        if (level < 250) {
            return 6;
        }
        if (level < 400) {
            return 5;
        }
        if (level < 700) {
            return 4;
        }
        if (level < 1000) {
            return 3;
        }
        return 2;
    }

    public static float GetBonusLevelTime () {
        // With a highest unlocked level of 300 the multiplier is 1.2, giving 1.2 × 3600 = 4320
        // seconds.
        return GetLevelMulti () * BONUS_LEVEL_PLAY_GAP_SECONDS;
    }

    public static float GetLocalGiftTime (int sessionGiftNum) {
        // The gift number is clamped into the table, so 7 reads the last entry (1100) and a
        // negative number reads the first (450). With a highest level of 40, gift 2 gives 0.6 ×
        // 750 = 450 seconds.
        return GetLevelMulti () * LocalGiftTime[Mathf.Clamp (sessionGiftNum, 0, LocalGiftTime.Length - 1)];
    }
    /// <summary>
    /// Each band's minutes × 60 is divided by 3000, so 50 minutes gives a factor of 1. Bands use
    /// &lt;=, so a highest level of exactly 250 still gets 1.
    /// </summary>
    private static float GetLevelMulti () {
        int maxLv = Studio.StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
        if (maxLv <= 50) {
            return 30 * 60 / 3000f; // 0.6;
        }
        if (maxLv <= 250) {
            return 50 * 60 / 3000f; //1;
        }
        if (maxLv <= 500) {
            return 60 * 60 / 3000f; //1.2;
        }
        if (maxLv <= 750) {
            return 70 * 60 / 3000f; //1.4;
        }
        if (maxLv <= 1000) {
            return 80 * 60 / 3000f; //1.6;
        }
        return 90 * 60 / 3000f; //1.8;
    }

    public static float ConfigAdjustFactor {
        get {
            // Multiplies three factors. For example, 500 gems (1.6) and a purchase total of 100
            // (2.2) give 1 × 1.6 × 2.2 = 3.52.
            return GetWebMultiplier () * GetCurrentGemsMultiplier () * GetRichMultiplier ();
        }
    }

    private static float GetWebMultiplier () {
        return 1f;
    }

    private static float GetCurrentGemsMultiplier () {
        // Thresholds are checked from the top down with >=, so the first one reached wins: 139
        // gems gives 1 and 140 gives 1.1.
        int gems = ItemManager.Gems;
        if (gems >= 2000) {
            return 4f;
        }
        if (gems >= 1400) {
            return 3f;
        }
        if (gems >= 1000) {
            return 2.5f;
        }
        if (gems >= 600) {
            return 2f;
        }
        if (gems >= 400) {
            return 1.6f;
        }
        if (gems >= 250) {
            return 1.3f;
        }
        if (gems >= 140) {
            return 1.1f;
        }

        return 1;
    }

    private static float GetRichMultiplier () {
        // Without a LocalAnalytics instance, or with a total below 20, the factor is 1.
        if (Studio.StudioSingleton<Studio.LocalAnalytics>.HasInstance) {
            long totalSpend = Studio.StudioSingleton<Studio.LocalAnalytics>.Instance.GetDollarsInAppPurchase ();
            if (totalSpend >= 500) {
                return 6;
            }
            if (totalSpend >= 400) {
                return 5;
            }
            if (totalSpend >= 300) {
                return 4;
            }
            if (totalSpend >= 200) {
                return 3;
            }
            if (totalSpend >= 100) {
                return 2.2f;
            }
            if (totalSpend >= 80) {
                return 2f;
            }
            if (totalSpend >= 60) {
                return 1.6f;
            }
            if (totalSpend >= 40) {
                return 1.4f;
            }
            if (totalSpend >= 20) {
                return 1.2f;
            }
        }

        return 1;
    }

    /// <summary>
    /// Separate gift tables with the same names as the outer ones but larger amounts.
    /// </summary>
    public class FirstGoldGift {
        public static int[] GoldGiftLocal = new int[] { 20, 25, 26, 27, 30 };
        public static int[] GoldGiftSpinWheel = new int[] { 20, 30, 40, 50 };
        public static int[] GoldGiftQuest = new int[] { 50, 60, 80 };
    }

    /// <summary>
    /// Maps a store product id to the currency it grants. The LevelUp ids return an empty reward
    /// without logging; any unlisted id logs an error and also returns empty.
    /// </summary>
    public static Studio.BillingManager.Currency GetOrigRewardNumber (string productId) {
        switch (productId) {
            case "CoinsSmall":
                return Studio.BillingManager.Currency.FromGold (75);
            case "CoinsMedium":
                return Studio.BillingManager.Currency.FromGold (375);
            case "CoinsLarge":
                return Studio.BillingManager.Currency.FromGold (775);
            case "CoinsExtraLarge":
                return Studio.BillingManager.Currency.FromGold (1600);
            case "CoinsExtraExtraLarge":
                return Studio.BillingManager.Currency.FromGold (4000);

            case "StarterPack":
                return Studio.BillingManager.Currency.FromBoost (2, 5, 5, 5);
            case "PremiumPack":
                return Studio.BillingManager.Currency.FromBoost (5, 25, 25, 25);
            case "IndependencePack":
                // Two of this pack's amounts reuse TENSION_TIME, so both are 11.
                return Studio.BillingManager.Currency.FromBoost (3, TENSION_TIME, TENSION_TIME, 25);
            case "ChristmasPack":
                return Studio.BillingManager.Currency.FromBoost (3, 10, 10, 25);

            case "LevelUp":
            case "LevelUp2":
            case "LevelUp5":
                return Studio.BillingManager.Currency.Empty ();
            default:
                StudioLog.Error ("Unknown product id: " + productId);
                return Studio.BillingManager.Currency.Empty ();
        }
    }

    /// <summary>
    /// Every boost costs 40 except PEEK (20), FIREBALL, SNAKE and THREE_BOMBER (50), and ROWBOMB
    /// (60).
    /// </summary>
    public static class BoostCost {
        public const int ARROW = 40;
        public const int THREE_BUBBLE = 40;
        public const int DOUBLE_SCORE = 40;
        public const int PLUS_BALLS = 40;
        public const int SPLASH = 40;
        public const int BOMB = 40;
        public const int MAGIC = 40;
        public const int PEEK = 20;
        public const int FIREBALL = 50;
        public const int SNAKE = 50;
        public const int ROWBOMB = 60;
        public const int THREE_BOMBER = 50;

    }

    public static int CollectBubbleAvailableFrom = 25; // Add collect bubble from level 25
    public static int bubble_burst_percent = 0;
    public static bool IsCollectBoosterAvailable {
        get {
            // The multiple-of-20 check runs first, so level 40 gives false even though it is past
            // 25; level 25 gives true and level 24 gives false.
            if (GlobalData.GetCurrentLevel () % 20 == 0) {
                return false; //Don't spawn collect bubble booster on 20, 40, 60 etc level
            }
            if (GlobalData.GetCurrentLevel () >= CollectBubbleAvailableFrom) {
                return true;
            }
            return false;
        }
    }

    public static int bubbleId = 1;
    public static int burstCount = 10;
    public static int power_up_assign_value = 20;

    /// <summary>
    /// Below level 25 bubble_burst_percent is left as it was (0 at start). From 25 to 99 it becomes
    /// 25, level 150 gives 30, and any level from 1000 up gives 65.
    /// </summary>
    public static void calculatePercent () {
        if (GlobalData.GetCurrentLevel () >= CollectBubbleAvailableFrom) {
            if (GlobalData.GetCurrentLevel () >= 1 && GlobalData.GetCurrentLevel () <= 99) {
                AppConfig.bubble_burst_percent = 25;
            } else if (GlobalData.GetCurrentLevel () >= 100 && GlobalData.GetCurrentLevel () <= 299) {
                AppConfig.bubble_burst_percent = 30;
            } else if (GlobalData.GetCurrentLevel () >= 300 && GlobalData.GetCurrentLevel () <= 599) {
                AppConfig.bubble_burst_percent = 40;
            } else if (GlobalData.GetCurrentLevel () >= 600 && GlobalData.GetCurrentLevel () <= 999) {
                AppConfig.bubble_burst_percent = 50;
            } else if (GlobalData.GetCurrentLevel () >= 1000 && GlobalData.GetCurrentLevel () <= 1499) {
                AppConfig.bubble_burst_percent = 65;
            } else {
                AppConfig.bubble_burst_percent = 65;
            }
        }
    }
}
