using System;
using System.Collections.Generic;
using Studio;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The bonus level's timing and rewards, the daily quest, the timed gift and the chosen themes,
    /// on a started game.
    /// </summary>
    public class ProgressTests : GameTest
    {
        public ProgressTests()
        {
            Assert.True(Scenes.Boot());
        }

        [Fact]
        public void BonusLevelIsAvailableAfterItsCooldownAndStartingItRestartsIt()
        {
            Assert.False(BonusLevelManager.Instance.IsAvailable());
            Engine.Run(AppConfig.GetBonusLevelTime() + 1);
            Assert.True(BonusLevelManager.Instance.IsAvailable());

            BonusLevelManager.Instance.BonusLevelStarted(true);
            Assert.False(BonusLevelManager.Instance.IsAvailable());
        }

        [Fact]
        public void BonusRoundRewardsWaitUntilCollectedEvenAcrossARestart()
        {
            LevelPlayerPrefs.SetUnlock(50);
            UnlockManager.Instance.Initialize();
            for (int round = 0; round < 10; round++)
            {
                BonusLevelManager.Instance.StartBonusLevel();
                Assert.DoesNotContain(BonusLevelManager.Instance.SelectedBoosterGift, new[] { GiftManager.GiftType.GEMS, GiftManager.GiftType.LIFE });
            }

            BonusLevelManager.Instance.EndBonusLevel(4, 2);
            Engine.Quit();
            Engine.Restart();
            Assert.True(Scenes.Boot());

            List<GiftManager.GiftReward> rewards = BonusLevelManager.Instance.GetBonusLevelReward();
            Assert.Equal(2, rewards.Count);
            Assert.Equal(GiftManager.GiftType.GEMS, rewards[0].type);
            Assert.Equal(4, rewards[0].quantity);
        }

        [Fact]
        public void TodaysQuestIsMadeAdvancedByPlayAndKeptForTheDay()
        {
            StudioQuest quest = StudioQuestManager.Instance.ActiveQuest;
            Assert.InRange(quest.tasks.Count, 1, 3);
            foreach (StudioQuestTask task in quest.tasks)
            {
                task.counter = task.endCounter - 1;
            }

            foreach (StudioQuestTask task in quest.tasks)
            {
                if (task.type == StudioQuestType.BUBBLE) StudioQuestManager.Instance.BallBurst(int.Parse(task.identifier));
                if (task.type == StudioQuestType.STARS) StudioQuestManager.Instance.LevelWon(3);
                if (task.type == StudioQuestType.BOOST) StudioQuestManager.Instance.BoostUsed(task.identifier.ToEnum<BoostType>());
                if (task.type == StudioQuestType.DRAGON) StudioQuestManager.Instance.KilledDragon(task.identifier.ToEnum<EnemyTheme>());
            }
            Assert.True(quest.IsCompleted());

            Engine.Pause();
            Engine.Restart();
            StudioQuestManager.Instance.Initialize();
            Assert.True(StudioQuestManager.Instance.ActiveQuest.IsCompleted());
        }

        [Fact]
        public void TimedGiftIsReadyOnceItsIntervalHasPassed()
        {
            PlayGiftManager.Instance.Reset();
            Assert.False(PlayGiftManager.Instance.IsAvailable());

            Engine.Run(PlayGiftManager.Instance.GetRemainingSeconds() + 1);

            Assert.True(PlayGiftManager.Instance.IsAvailable());

            // Due while the game was closed.
            PlayGiftManager.Instance.Reset();
            Engine.Pause();
            Engine.Restart();
            StudioObscuredPrefs.SetDate("PlayGiftManager.NextLocalGift", DateTime.Now.AddMinutes(-1));
            PlayGiftManager.Instance.Initialize();
            Engine.Frame();
            Assert.True(PlayGiftManager.Instance.IsAvailable());
        }

        [Fact]
        public void ChosenCharacterAndEnemyThemesAreKeptAcrossARestart()
        {
            BubbleThemeManager.Instance.SetTheme(CharacterTheme.PlrCharacter_2);
            BubbleThemeManager.Instance.SetTheme(EnemyTheme.MiniBoss);

            Engine.Quit();
            Engine.Restart();
            BubbleThemeManager.Instance.Initialize();

            Assert.Equal(CharacterTheme.PlrCharacter_2, BubbleThemeManager.Instance.charTheme);
            Assert.Equal(EnemyTheme.MiniBoss, BubbleThemeManager.Instance.dragTheme);
        }
    }
}
