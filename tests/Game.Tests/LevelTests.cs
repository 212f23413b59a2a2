using System.Linq;
using Studio;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Inside a level: the HUD's score bar and lantern, boosts used and reported, Level-Up, the
    /// dragon and what a level sends when it starts.
    /// </summary>
    public class LevelTests : GameTest
    {
        static StudioQuestTask QuestTask(StudioQuestType type, string identifier)
        {
            var task = new StudioQuestTask { type = type, identifier = identifier, endCounter = 2 };
            StudioQuestManager.Instance.ActiveQuest.tasks[0] = task;
            return task;
        }

        [Fact]
        public void TheScoreBarFollowsTheScoreAndAFullLanternGivesThePowerBubble()
        {
            StudioFirebaseAnalytics.Events.Clear();
            Flow.Level(2);
            GameplayController level = GameplayController.Instance;
            Image lantern = GameObject.Find("Lantern").GetComponent<Image>();
            Assert.Equal(0f, lantern.fillAmount);

            level.BubblesBurst(4, 1);
            Engine.Run(1f);
            ProgressBar_Controller bar = Object.FindObjectOfType<GameplayScoreBoard>().progressBar;
            Assert.Equal(level.currentScore / (float)level.starTargets[2], bar.CurValue / bar.MaxRange, 3);
            Assert.Equal(0.4f, lantern.fillAmount, 3);

            level.BubblesBurst(AppConfig.burstCount - 4, 1);
            Engine.Run(1f);
            Assert.Equal(AppConfig.power_up_assign_value, level._loadedBubble.id);
            Assert.Equal(0f, lantern.fillAmount);
            Assert.Equal(1, StudioFirebaseAnalytics.Events.Count(e => e.Key == "level_start"));
        }

        [Fact]
        public void BombsUsedInALevelCountForTheQuestAndTheDialogOfferingMoreClosesBackToTheBoard()
        {
            Flow.Level(8);
            StudioQuestTask task = QuestTask(StudioQuestType.BOOST, BoostType.Bomb.ToString());
            BoostManager.Instance.AddBoost(BoostType.Bomb, 1, false, ReasonLabel.Unknown);
            for (int i = 0; i < 2; i++)
            {
                Engine.Click(Flow.Button("Bomb"));
                Engine.Run(1f);
                Assert.Equal(BubbleIds.BOMB, GameplayController.Instance._loadedBubble.id);
                GameplayController.Instance.ShootBubble();
                Engine.Run(1f);
            }
            Assert.True(task.IsCompleted());

            Engine.Click(Flow.Button("Bomb"));
            Engine.Run(1f);
            Assert.False(GameplayController.Instance.IsGameTouchable());
            Engine.Click(Flow.Button("CloseBoost"));
            Engine.Run(1f);
            Assert.True(GameplayController.Instance.IsGameTouchable());
        }

        [Fact]
        public void APaidLevelUpLoadsItsPowerBubbleAndEndsWithItsLevel()
        {
            Flow.Level(3);
            UM_InAppPurchaseManager.PayNextPurchase();
            BillingManager.Instance.Purchase("LevelUp");
            Engine.Run(4f);
            Assert.True(LevelSelectController.UsingLevelUp);
            Assert.Contains(GameplayController.Instance._loadedBubble.id, new[] { BubbleIds.BOMB, BubbleIds.MAGIC });

            Flow.WinLevel();
            Engine.Click(Flow.Button("Next"));
            Engine.Run(1f);
            Assert.False(LevelSelectController.UsingLevelUp);
        }

        [Fact]
        public void TheLevelUpButtonShowsOnceHalfTheShotsAreGoneAndGoesWithItsParticlesWhenTheLevelEnds()
        {
            Flow.Level(150);
            Engine.Run(1.5f);
            LevelUpBoostVisibility levelUp = Object.FindObjectOfType<LevelUpBoostVisibility>();
            for (int i = 0; i < 100 && !levelUp.content.gameObject.activeSelf; i++)
            {
                GameplayController.Instance.ShootBubble();
                Engine.Run(0.1f);
            }
            Assert.True(levelUp.content.gameObject.activeSelf);

            Flow.WinLevel();
            Engine.Run(1f);
            Assert.False(levelUp.content.gameObject.activeSelf);
            Assert.False(levelUp.transform.Find("Particles").gameObject.activeSelf);
        }

        [Fact]
        public void AWonDragonLevelCountsForTheQuestsBossTaskAndTheWinMenusCloseLeadsToTheMap()
        {
            Flow.Level(20);
            EnemyTheme dragon = LevelCharacterManager.Instance.selectedDragon.me;
            StudioQuestTask task = QuestTask(StudioQuestType.DRAGON, dragon.ToString());
            task.endCounter = 1;
            Flow.WinLevel();
            Assert.True(task.IsCompleted());

            Engine.Click(Flow.Button("CloseWin"));
            Assert.True(Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 4, 20f));
        }

        [Fact]
        public void ALevelStartedWithPlusBallsCanBeShot()
        {
            Flow.Home();
            BoostManager.Instance.AddBoost(BoostType.PlusBalls, 1, false, ReasonLabel.Unknown);
            BoostManager.Instance.TogglePreLevelBoost(BoostType.PlusBalls, true);
            Flow.StartLevel(150);
            int shots = GameplayController.Instance.remainBubbleShoot;
            Assert.True(Engine.RunUntil(() => GameplayController.Instance.IsGameTouchable(), 10f));
            GameplayController.Instance.ShootBubble();
            Assert.Equal(shots - 1, GameplayController.Instance.remainBubbleShoot);
        }
    }
}
