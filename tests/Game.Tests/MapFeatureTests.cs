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
    /// The map's features for a player past level 50: the spin wheel, the timed gift, the daily
    /// quest, the bonus level and the pre-level boosts.
    /// </summary>
    public class MapFeatureTests : GameTest
    {
        public MapFeatureTests()
        {
            Flow.Home();
            LevelPlayerPrefs.SetUnlock(50);
            UnlockManager.Instance.Initialize();
            Flow.ToMap();
        }

        [Fact]
        public void TheDailyFreeSpinTurnsTheWheelAndGivesItsPrize()
        {
            // A draw that lands on a paying section: the jackpot section pays nothing.
            Engine.Seed(3);
            Engine.Click(Flow.Button("SpinWheel"));
            Engine.Run(1f);
            Assert.Equal(1, ItemManager.Spins);
            Assert.Equal("Spin now!", Object.FindObjectOfType<SpinWheelUI>().spinNowText.Get());
            int before = ItemManager.Gems + ItemManager.Lifes + BoostManager.Instance.boostPurchased.Values.Sum();

            Engine.Click(Flow.Button("Spin"));
            Engine.Run(1f);
            // The next day's free spin comes while the wheel turns.
            UnbiasedTime.Offset = System.TimeSpan.FromHours(25);
            Engine.Run(8f);

            Assert.Equal(1, ItemManager.Spins);
            Assert.True(ItemManager.Gems + ItemManager.Lifes + BoostManager.Instance.boostPurchased.Values.Sum() > before);
            Engine.Click(Flow.Button("Spin"));
            Engine.Run(9f);
            Assert.Equal(0, ItemManager.Spins);
        }

        [Fact]
        public void ASpinIsBoughtWithGemsOnceTheFreeOneIsSpentAndTheNextFreeOneResetsItsPrice()
        {
            Engine.Click(Flow.Button("SpinWheel"));
            Engine.Run(1f);
            Engine.Click(Flow.Button("Spin"));
            Engine.Run(9f);
            ItemManager.Instance.AddGems(AppConfig.SPIN_WHEEL_COST[0], ReasonLabel.Unknown);
            Engine.Run(3f);
            int gems = ItemManager.Gems;

            Engine.Click(Flow.Button("BuySpin"));

            Assert.Equal(1, ItemManager.Spins);
            Assert.True(ItemManager.Gems < gems);

            Engine.Click(Flow.Button("CloseSpinWheel"));
            Engine.Run(1f);
            UnbiasedTime.Offset = System.TimeSpan.FromHours(25);
            Flow.ToMap();
            Assert.Equal(0, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(SpinWheelUI.BUY_INDEX_KEY));
        }

        [Fact]
        public void ABoostPickedOnTheLevelCardIsSpentAndWorksWhenTheLevelStarts()
        {
            int arrows = BoostManager.Instance.GetBoostCount(BoostType.Arrow);
            LevelSelectController.ShowPlayDialog(45);
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<LevelSelectController>().PlayMenuUI.gameObject.activeSelf, 10f));

            Engine.Click(Flow.Button("Arrow"));
            Engine.Click(Flow.Button("Play"));
            Assert.True(Engine.RunUntil(() => GameplayController.HasInstance && GameplayController.Instance.gameStarted, 20f));
            Engine.Run(3f);

            Assert.Equal(arrows - 1, BoostManager.Instance.GetBoostCount(BoostType.Arrow));
            Assert.Equal(2, GameplayController.Instance._shootArrow.length);
            Assert.False(BoostManager.Instance.IsPreLevelBoostActivated(BoostType.Arrow));
        }

        [Fact]
        public void TheTutorialsBoostButtonPicksItsBoostForTheNextLevel()
        {
            Engine.Click(Flow.Button("TutorialBoost"));
            Assert.True(BoostManager.Instance.IsPreLevelBoostActivated(BoostType.Arrow));
        }

        [Fact]
        public void TheTimedGiftOffersThreeBoxesAndGivesTheOneOpened()
        {
            Engine.Run(PlayGiftManager.Instance.GetRemainingSeconds() + 2f);
            int before = ItemManager.Gems + ItemManager.Lifes + BoostManager.Instance.boostPurchased.Values.Sum();

            Engine.Click(Flow.Button("LocalGift"));
            FreeGiftUI window = Object.FindObjectOfType<FreeGiftUI>();
            Assert.Equal(3, window.boxes.Count(b => b.gameObject.activeSelf));
            Engine.Click(window.boxes[1].GetComponent<Button>());
            Engine.Run(8f);

            Assert.True(ItemManager.Gems + ItemManager.Lifes + BoostManager.Instance.boostPurchased.Values.Sum() > before);
            Assert.False(PlayGiftManager.Instance.IsAvailable());
            Assert.False(window.gameObject.activeSelf);
        }

        [Fact]
        public void TodaysQuestShowsItsTasksAndItsRewardIsClaimedOnceDone()
        {
            Engine.Click(Flow.Button("Quest"));
            Engine.Run(1f);
            StudioQuestUI ui = Object.FindObjectOfType<StudioQuestUI>();
            Assert.False(ui.rewardButton.interactable);

            foreach (StudioQuestTask task in StudioQuestManager.Instance.ActiveQuest.tasks) task.counter = task.endCounter;
            Engine.Click(Flow.Button("CloseQuest"));
            Engine.Run(1f);
            Engine.Click(Flow.Button("Quest"));
            Engine.Run(1f);
            Assert.True(ui.rewardButton.interactable);
            Engine.Click(ui.rewardButton);

            Assert.True(StudioQuestManager.Instance.ActiveQuest.IsAwarded);
            Assert.False(ui.rewardButton.interactable);
        }

        [Fact]
        public void TheBonusPreRollSellsAPlayDuringTheCooldownAndStartsTheBonusRound()
        {
            BonusLevelManager.Instance.ResetEventTime();
            ItemManager.Instance.AddGems(300, ReasonLabel.Unknown);
            Engine.Click(Flow.Button("Bonus"));
            Engine.Run(1f);
            int price = int.Parse(Flow.Button("BuyBonus").transform.Find("Price").GetComponent<StudioText>().Get());

            Engine.Click(Flow.Button("BuyBonus"));

            Assert.Equal(300 - price, ItemManager.Gems);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 5 && GlobalData.IsBonusLevel(), 20f));
        }

        [Fact]
        public void TheBonusRoundCountsTheCoinsBurstEndsOnItsClockAndKeepsThem()
        {
            BonusLevelManager.Instance.BonusLevelStarted();
            Assert.True(Engine.RunUntil(() => GameplayController.HasInstance && GameplayController.Instance.gameStarted, 20f));

            GameplayController.Instance.BubblesBurst(2, 11);
            Engine.Run(30f);
            Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("2", Object.FindObjectOfType<BonusSceneController>().coinObj.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex != 5, 70f));
            Assert.Equal(2, BonusLevelManager.Instance.GetBonusLevelReward().Sum(r => r.quantity));
        }

        [Fact]
        public void BonusRewardsWaitingOnTheMapAreCollected()
        {
            BonusLevelManager.Instance.StartBonusLevel();
            BonusLevelManager.Instance.EndBonusLevel(6, 2);
            Flow.ToMap();
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<CollectBonusRewardUI>() != null, 5f));
            int gems = ItemManager.Gems;
            int boosts = BoostManager.Instance.boostPurchased.Values.Sum();

            Assert.True(BonusUIController.Instance.IsAnyRewardAvailable());
            Engine.Click(Flow.Button("CollectBonus"));
            Engine.Run(3f);

            Assert.Equal(gems + 6, ItemManager.Gems);
            Assert.Equal(boosts + 2, BoostManager.Instance.boostPurchased.Values.Sum());
            Assert.False(BonusLevelManager.Instance.IsRewardAvailable());
            Assert.False(BonusUIController.Instance.IsAnyRewardAvailable());
        }
    }
}
