using System.Linq;
using Studio;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start as the example runs it, and the way from home into a level and on to the next.
    /// </summary>
    public class StartTests : GameTest
    {
        [Fact]
        public void StartBootsToHomeWithTheServicesUp()
        {
            Assert.True(Scenes.Boot());

            Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
            Assert.Null(Object.FindObjectOfType<Loader>());
            Assert.Equal(4, ItemManager.Lifes);
            Assert.Equal(0, ItemManager.Gems);
            Assert.True(StudioSetting.HasUserSetting);
            Assert.Equal(2700, GlobalData.LevelConfigDataMap.Count);
        }

        static Button Find(string name)
        {
            return Object.FindObjectsOfType<Button>().First(b => b.name == name);
        }

        [Fact]
        public void PlayFromHomeThroughTheMapIntoLevelOneAndOnToTheNextLevelsCard()
        {
            Assert.True(Scenes.Boot());
            // Installed an hour ago: past the first minutes, when Play goes straight into level 1.
            StudioPlayerPrefs.SetDate("LocalAnalytics.FirstSession", System.DateTime.UtcNow.AddHours(-1));
            Engine.Click(Find("Play"));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 4 && MapWorldManager.Instance.worlds.Count > 0 && !SELDAVEXLoading.Instance.content.activeSelf, 20f));

            MapWorldManager.Instance.worlds[1].GetLevel(1).GetComponent<Button>().onClick.Invoke();
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<LevelSelectController>().PlayMenuUI.gameObject.activeSelf, 10f));
            Engine.Click(Find("Play"));
            Assert.True(Engine.RunUntil(() => GameplayController.HasInstance && GameplayController.Instance.gameStarted, 20f));
            Assert.Equal(3, ItemManager.Lifes);
            Assert.Equal(1, GlobalData.GetCurrentLevel());

            Flow.WinLevel();
            Engine.Click(Find("Next"));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 4, 20f));

            Assert.Equal(2, LevelSelectController.QueuedLevel);
            Assert.Equal(2, LevelPlayerPrefs.GetMaxUnlockedLevel());
        }

        [Fact]
        public void AScoreExactlyOnAStarTargetShowsTheStarThatIsSaved()
        {
            Flow.Level(3);
            GameplayController level = GameplayController.Instance;
            level.currentScore = level.starTargets[0];
            Engine.Run(0.5f);

            GameplayScoreBoard board = Object.FindObjectOfType<GameplayScoreBoard>();
            Assert.Same(board.fillStar, board.StarTargetFlags[0].GetComponent<UnityEngine.UI.Image>().sprite);
            Assert.Equal(1, LevelPlayerPrefs.GetStar(3, level.currentScore));
        }

        /// <summary>
        /// Wins the level from its start and goes back to the map with the win menu's Next.
        /// </summary>
        static void WinAndGoToTheMap(int level)
        {
            LevelPlayerPrefs.SetUnlock(level);
            Flow.Level(level);
            Flow.WinLevel();
            Engine.Click(Find("Next"));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 4 && Flow.Loaded(), 20f));
        }

        [Fact]
        public void AfterAWinTheMarkerWalksToTheNewLevelAndItsGateOpens()
        {
            WinAndGoToTheMap(20);
            Assert.True(Engine.RunUntil(() => LevelSelectController.FinishedMoveSquirrelIcon && LevelSelectController.NewUnlockedLevel == -1, 20f));

            SelectLevel next = null;
            MapWorldManager.Instance.GetLevelAsync(21, level => next = level);
            Assert.True(Engine.RunUntil(() => next != null, 5f));
            Assert.Equal(next.transform.position, Object.FindObjectOfType<LevelSelectController>().SquirrelIcon.transform.position);
            Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<GateItem>(), gate => gate.myIndex == 0 && gate.gameObject.activeSelf);
        }

        [Fact]
        public void WinningTheLevelBeforeARewardBoxPaysItsGemsOnce()
        {
            WinAndGoToTheMap(10);
            Assert.True(Engine.RunUntil(() => ItemManager.Gems > 0, 20f));
            int gems = ItemManager.Gems;
            Assert.InRange(gems, 5, 20);

            Flow.ToMap();
            Engine.Run(10f);
            Assert.Equal(gems, ItemManager.Gems);
        }

        [Fact]
        public void AGiftCutOffByAQuitIsGivenOnceAfterTheRestartAJackpotWithNothingToAwardIsDroppedAndAGiftFliesOnce()
        {
            Flow.Map();
            GiftUI.Instance.GiveGift(new GiftManager.GiftReward(GiftManager.GiftType.JACKPOT, 1, ReasonLabel.SpinWheelGift));
            GiftUI.Instance.GiveGift(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, 7, ReasonLabel.Unknown));
            Engine.Pause();
            Engine.Quit();
            Engine.Restart();
            Flow.Map();

            Assert.True(Engine.RunUntil(() => ItemManager.Gems == 7, 10f));
            Flow.ToMap();
            Flow.ToMap();
            Engine.Run(5f);
            Assert.Equal(7, ItemManager.Gems);
            Assert.True(GiftUI.Instance.IsNotAwardingGift());

            GiftUI.Instance.gemMover.GetComponent<MoveMe>().toSpawn = new GameObject("Sparkle");
            GiftUI.Instance.GiveGift(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, 1, ReasonLabel.Unknown));
            Engine.Run(2.5f);
            Assert.Single(Object.FindObjectsOfType<Studio.SelfDestroy>());
        }

        [Fact]
        public void AStartOfflineAndANewSessionAfterFiveMinutesAwayThrowNothing()
        {
            Engine.Reachability = NetworkReachability.NotReachable;
            Flow.Home();
            Engine.Pause();
            StudioPlayerPrefs.SetDate("LocalAnalytics.LastSessionEnd", System.DateTime.UtcNow.AddMinutes(-5));

            Engine.Resume();
            Engine.Run(2f);
        }

        [Fact]
        public void ADragonLevelStartedFromItsCardOnTheWitchsSecondAttackIsWonByTheBirdsThatHitTheDragon()
        {
            LevelPlayerPrefs.SetUnlock(20);
            Flow.Map();
            LevelSelectController.ShowPlayDialog(20);
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<LevelSelectController>().PlayMenuUI.gameObject.activeSelf, 10f));
            LevelSelectController.IsSecondWitchAttack = true;
            Engine.Click(Find("Play"));
            Assert.True(Engine.RunUntil(() => GameplayController.HasInstance && GameplayController.Instance.gameStarted, 20f));
            Assert.NotNull(LevelCharacterManager.Instance.selectedDragon);
            Assert.True(LevelCharacterManager.Instance.selectedCharacter.gameObject.activeInHierarchy);

            for (int i = 0; i < GameplayController.Instance.requiredSquirrel; i++)
            {
                LevelCharacterManager.SpawnBabyBirdAt(Vector3.zero, RescueBirdTheme.Attacking_Bird_First);
                Engine.Run(3f);
            }
            Assert.True(Engine.RunUntil(() => GameSceneController.Instance.WinMenu.activeSelf, 10f));
            Assert.Equal(21, LevelPlayerPrefs.GetMaxUnlockedLevel());

            // A character freed and spawned again in one frame, as a theme swap does.
            CharacterItemSpawner spawner = LevelCharacterManager.Instance.characters.First(s => s.item != null);
            spawner.Free();
            CharacterItem again = spawner.Spawn();
            Engine.Frame();
            Assert.True(again != null);
        }
    }
}
