using System;
using Studio;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Lives, gems, boosts, level progress and unlocks, on a started game.
    /// </summary>
    public class EconomyTests : GameTest
    {
        public EconomyTests()
        {
            Assert.True(Scenes.Boot());
        }

        [Fact]
        public void LivesAreSpentRefilledEverySixteenMinutesAndNeverPassTheCap()
        {
            LifeTimer hud = UnityEngine.Object.FindObjectOfType<LifeTimer>();
            StudioText count = UnityEngine.Object.FindObjectOfType<LifeCounter>().GetComponent<StudioText>();
            Assert.Equal(4, ItemManager.Instance.GetLife());

            ItemManager.Instance.SpendLife(1);
            ItemManager.Instance.SpendLife(1);
            Engine.Run(1.5f);
            Assert.Equal("2", count.Get());

            UnbiasedTime.Offset = TimeSpan.FromMinutes(17);
            Engine.Run(5f);
            Assert.Equal(3, ItemManager.Lifes);

            UnbiasedTime.Offset = TimeSpan.FromMinutes(60);
            Engine.Run(1.5f);
            Assert.Equal(4, ItemManager.Lifes);
            Assert.Equal("FULL", hud.lifeTimerText.Get().ToUpperInvariant());
        }

        [Fact]
        public void InfiniteLivesShowTheirHeartAreNotSpentUntilTheyRunOutAndTheCapCanBeRaised()
        {
            LifeTimer hud = UnityEngine.Object.FindObjectOfType<LifeTimer>();
            Engine.Run(1f);
            Sprite heart = hud.heartIcon.sprite;
            ItemManager.Instance.SetInfinite(30);
            ItemManager.Instance.SpendLife(1);
            Assert.Equal(4, ItemManager.Lifes);
            Engine.Run(1f);
            Assert.NotSame(heart, hud.heartIcon.sprite);
            Assert.Same(hud.infiniteIcon, hud.heartIcon.sprite);
            Assert.Equal("", UnityEngine.Object.FindObjectOfType<LifeCounter>().GetComponent<StudioText>().Get());

            UnbiasedTime.Offset = TimeSpan.FromMinutes(31);
            ItemManager.Instance.SpendLife(1);
            Assert.Equal(3, ItemManager.Lifes);

            ItemManager.Instance.IncrementCapOfLife(1);
            ItemManager.Instance.AddLife(5);
            Assert.Equal(5, ItemManager.Instance.GetLife());
        }

        [Fact]
        public void GemsAreEarnedAndSpentAndAFailedSpendLeavesTheBalance()
        {
            ItemManager.Instance.AddGems(120, ReasonLabel.QuestGift);

            Assert.True(ItemManager.Instance.TrySpendGems(100, ReasonLabel.LifeBuy));
            Assert.False(ItemManager.Instance.TrySpendGems(50, ReasonLabel.LifeBuy));
            Engine.Run(4f);
            Assert.Equal("20", UnityEngine.Object.FindObjectOfType<GemCounter>().Get());

            Engine.Restart();
            ItemManager.Instance.Initialize();
            Assert.Equal(20, ItemManager.Gems);
        }

        [Fact]
        public void BoostsStartWithOneFreeUnitAndAreBoughtWithGemsAndSpent()
        {
            Assert.Equal(1, BoostManager.Instance.GetBoostCount(BoostType.Bomb));
            ItemManager.Instance.AddGems(100, ReasonLabel.Unknown);

            Assert.True(BoostManager.Instance.BuyBoost(BoostType.Bomb, 2, 80));
            Assert.False(BoostManager.Instance.BuyBoost(BoostType.Bomb, 2, 80));
            GlobalData.SetCurrentLevel(30);
            Assert.True(BoostManager.Instance.SpendBoost(BoostType.Bomb));

            Assert.Equal(2, BoostManager.Instance.GetBoostCount(BoostType.Bomb));
            Assert.Equal(20, ItemManager.Gems);
        }

        [Fact]
        public void ABoostIsFreeOnTheLevelThatUnlocksIt()
        {
            GlobalData.SetCurrentLevel(7);

            Assert.True(BoostManager.Instance.SpendBoost(BoostType.Bomb));
            Assert.True(BoostManager.Instance.SpendBoost(BoostType.Bomb));
            Assert.Equal(1, BoostManager.Instance.GetBoostCount(BoostType.Bomb));
        }

        [Fact]
        public void LevelProgressKeepsTheBestScoreStarsUnlocksAndTotal()
        {
            GlobalData.LevelConfigData level3 = GlobalData.LevelConfigDataMap[3];
            LevelPlayerPrefs.SetScore(3, level3.StarTwoScore);
            LevelPlayerPrefs.SetScore(3, level3.StarOneScore);
            Assert.True(LevelPlayerPrefs.SetUnlock(4));
            Assert.False(LevelPlayerPrefs.SetUnlock(2));

            Assert.Equal(level3.StarTwoScore, LevelPlayerPrefs.GetScore(3));
            Assert.Equal(2, LevelPlayerPrefs.GetStar(3));
            Assert.Equal(4, LevelPlayerPrefs.GetMaxUnlockedLevel());
            Assert.Equal(2, LevelPlayerPrefs.GetTotalStars());
        }

        [Fact]
        public void UnlocksFollowTheMaximumLevel()
        {
            Assert.Equal(BoostType.Bomb, UnlockManager.Instance.ToUnlockBoost(7));
            Assert.False(UnlockManager.Instance.IsUnlocked(BoostType.Bomb));
            Assert.Equal(EnemyTheme.Minion_First, UnlockManager.Instance.ToUnlockDragonTheme(20));

            LevelPlayerPrefs.SetUnlock(22);
            Assert.True(UnlockManager.Instance.IsUnlocked(BoostType.Bomb));
            Assert.True(UnlockManager.Instance.IsUnlocked(BoostType.Magic));
            Assert.False(UnlockManager.Instance.IsUnlocked(BoostType.Arrow));
        }

        [Fact]
        public void TheLevelTableComesFromTheShippedFileAndEnemiesGuardEveryTwentiethLevel()
        {
            Assert.True(GlobalData.IsDragonLevel(40));
            Assert.False(GlobalData.IsDragonLevel(41));
            Assert.True(GlobalData.IsDragonMiniBossLevel(50));
            Assert.False(GlobalData.IsDragonMiniBossLevel(100));
            Assert.True(GlobalData.IsDragonDoubleBossLevel(100));
            Assert.True(GlobalData.IsDragonLevel(100));
        }
    }
}
