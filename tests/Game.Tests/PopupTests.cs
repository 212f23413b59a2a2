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
    /// The popups, the life shop, the settings panel and leaving a level, tapped as a player would.
    /// </summary>
    public class PopupTests : GameTest
    {
        static Button PopupButton(PopupCanvas.PopupType type)
        {
            return Engine.Build(() =>
            {
                Button button = Ui.Button(null, type.ToString());
                button.gameObject.AddComponent<PopupTypeButton>().myType = type;
                return button;
            });
        }

        [Fact]
        public void PopupButtonsOpenTheGemShopWithItsBalanceEachTimeTheLifeShopAndTheFriendsBoardWhoseConnectSignsIn()
        {
            Flow.Home();
            ItemManager.Instance.AddGems(30, ReasonLabel.Unknown);
            Engine.Click(Flow.Button("BuyGems"));
            Engine.Click(PopupButton(PopupCanvas.PopupType.LIFE_SHOP));
            Engine.Click(PopupButton(PopupCanvas.PopupType.DALMELIX_LEADERBOARD));
            Engine.Run(1f);

            Assert.True(PopupCanvas.Instance.shop.myTweener.gameObject.activeSelf);
            Assert.Equal("30", PopupCanvas.Instance.shop.gemCounter.GetComponentInChildren<GemCounter>().Get());
            Assert.Equal(Vector3.zero, PopupCanvas.Instance.lifeShop.transform.localPosition);
            Assert.True(PopupCanvas.Instance.studiosLeaderboardPlane.gameObject.activeSelf);

            Engine.Click(Flow.Button("ConnectFb"));
            Assert.True(FacebookManager.Instance.HasGrantedFriendsPermissions);

            Engine.Click(Flow.Button("CloseShop"));
            Engine.Run(1f);
            Assert.False(PopupCanvas.Instance.shop.myTweener.gameObject.activeSelf);
            Engine.Click(Flow.Button("BuyGems"));
            Engine.Run(1f);
            Assert.Equal(Vector3.one, PopupCanvas.Instance.shop.gemCounter.transform.localScale);
        }

        [Fact]
        public void LifeShopRefillsLivesForGemsAndSendsAPlayerShortOfGemsToTheGemShop()
        {
            Flow.Home();
            ItemManager.Instance.SpendLife(3);
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.LIFE_SHOP);
            Engine.Run(1f);

            Engine.Click(Flow.Button("BuyLife"));
            Engine.Run(1f);
            Assert.True(PopupCanvas.Instance.shop.myTweener.gameObject.activeSelf);
            Assert.Equal(1, ItemManager.Lifes);

            ItemManager.Instance.AddGems(60, ReasonLabel.Unknown);
            Engine.Run(1f);
            Engine.Click(Flow.Button("BuyLife"));
            Assert.Equal(4, ItemManager.Lifes);
            Assert.Equal(10, ItemManager.Gems);
        }

        [Fact]
        public void PlayingALevelWithNoLivesOpensTheLifeShopInstead()
        {
            Flow.Map();
            ItemManager.Instance.SpendLife(4);
            LevelSelectController.ShowPlayDialog(1);
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<LevelSelectController>().PlayMenuUI.gameObject.activeSelf, 10f));

            Engine.Click(Flow.Button("Play"));
            Engine.Run(2f);

            Assert.Equal(Vector3.zero, PopupCanvas.Instance.lifeShop.transform.localPosition);
            Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void SettingsSwitchesAreSavedAndExitFromTheMapGoesHome()
        {
            Flow.Map();
            Flow.Settings();
            Engine.Run(1f);
            Assert.Equal(0f, Time.timeScale);

            Engine.Click(Flow.Button("Music"));
            Engine.Click(Flow.Button("Sound"));
            Assert.False(StudioSetting.Instance.userSetting.musicOn);
            Assert.False(StudioSetting.Instance.userSetting.soundOn);

            Engine.Click(Flow.Button("Exit"));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 3 && Flow.Loaded(), 20f));
            Engine.Pause();
            Engine.Restart();
            StudioSetting.Instance.Initialize();
            Assert.False(StudioSetting.Instance.userSetting.musicOn);
        }

        [Fact]
        public void SettingsInALevelPausesTheGameUntilItsCloseButtonEachTime()
        {
            Flow.Level(3);
            for (int i = 0; i < 2; i++)
            {
                Engine.Click(Flow.Button("Settings"));
                Engine.Run(1f);
                Assert.True(GameplayController.Instance.gamePaused);
                Assert.Equal(0f, Time.timeScale);

                Engine.Click(Flow.Button("CloseSettings"));
                Engine.Run(1f);
                Assert.False(GameplayController.Instance.gamePaused);
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void QuittingALevelAsksFirstThenGoesBackToTheMap()
        {
            Flow.Level(3);
            GameSceneController.Instance.QuitAndGoHome();
            StudioDialogButton dialog = Object.FindObjectOfType<StudioDialogButton>();

            Engine.Click(dialog.Buttons[0]);

            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 4, 20f));
        }

        [Fact]
        public void RestartingALevelCostsALifeAndReloadsIt()
        {
            Flow.Level(3);
            int lives = ItemManager.Lifes;
            GameSceneController.Instance.RestartGameUsingLife();

            Assert.True(Engine.RunUntil(() => GameplayController.HasInstance && GameplayController.Instance.gameStarted && GameplayController.Instance.remainBubbleShoot == GlobalData.LevelConfigDataMap[3].Balls, 20f));
            Assert.Equal(lives - 1, ItemManager.Lifes);
        }

        [Fact]
        public void ALevelOutOfShotsOffersAContinueAndThenLoses()
        {
            Flow.Level(3);
            ItemManager.Instance.AddGems(50, ReasonLabel.Unknown);
            while (GameplayController.Instance.remainBubbleShoot > 0) GameplayController.Instance.ShootBubble();
            Engine.Run(0.5f);
            Assert.True(GameSceneController.Instance.ContinueMenu.activeSelf);

            Engine.Click(Flow.Button("Continue"));
            Assert.Equal(AppConfig.CONTINUE_BALLS, GameplayController.Instance.remainBubbleShoot);
            while (GameplayController.Instance.remainBubbleShoot > 0) GameplayController.Instance.ShootBubble();
            Engine.Run(0.5f);
            Engine.Click(Flow.Button("GiveUp"));

            Assert.True(GameSceneController.Instance.LoseMenu.activeSelf);
            Assert.Equal(0, ItemManager.Gems);
        }
    }
}
