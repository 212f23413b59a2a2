using System.Linq;
using Google2u;
using Studio;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Screens reached from the scenes' buttons: the rate prompt after a win, total stars, the
    /// unlock popup and the tutorial panel.
    /// </summary>
    public class ScreenTests : GameTest
    {
        [Fact]
        public void WinningARateLevelPromptsForARatingWithGemsThatLaterCloses()
        {
            Flow.Level(10);
            Flow.WinLevel();
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<RateDialogUI>() != null, 10f));
            RateDialogUI rate = Object.FindObjectOfType<RateDialogUI>();
            Assert.Contains(int.Parse(rate.rewardedCoinsText.text), AppConfig.GoldGiftRate);

            Engine.Click(Flow.Button("Later"));
            Engine.Run(1f);
            Assert.False(rate.gameObject.activeSelf);
            Assert.True(UniRate.Instance.waitingByRemindLater);
        }

        [Fact]
        public void EachLevelShowsItsStarsAndTotalStarsCountThemAndOpenTheirDialog()
        {
            Flow.Home();
            LevelPlayerPrefs.SetUnlock(3);
            LevelPlayerPrefs.SetScore(1, LevelPlayerPrefs.GetScoreForStar(1, 3));
            LevelPlayerPrefs.SetScore(2, LevelPlayerPrefs.GetScoreForStar(2, 1));
            Flow.ToMap();
            Assert.Equal("4/9", Object.FindObjectOfType<TotalStarsCounter>().Get());
            Assert.Equal(new[] { 3, 1, 0 }, new[] { 1, 2, 3 }.Select(FilledStars));

            Engine.Click(Flow.Button("TotalStars"));
            Engine.Run(1f);
            Assert.Equal(TextStrings.Get(Localization.rowIds.ID_EARNED_STARS), Object.FindObjectOfType<StudioDialogButton>().titleText.Get());
        }

        /// <summary>
        /// The filled stars the map's button of this level shows.
        /// </summary>
        static int FilledStars(int level)
        {
            SelectLevel button = Object.FindObjectsOfType<SelectLevel>().First(b => b.ID == level);
            return button.StarContainer.GetComponentsInChildren<Image>().Count(image => image.name == "Fill");
        }

        [Fact]
        public void TheUnlockPopupTellsWhereALockedBoostOrDragonIsMetAndHidesItself()
        {
            Flow.Home();
            UnlockUI.Instance.UnlockBoost(BoostType.Arrow, StudioPivot.Middle, true);
            Engine.Run(1f);
            Assert.Equal(TextStrings.GetFmt(Localization.rowIds.ID_MEET_AT_LEVEL, 42), UnlockUI.Instance.descriptionText.Get());

            Engine.Run(12f);
            Assert.False(UnlockUI.Instance.myTweener.gameObject.activeSelf);

            UnlockUI.Instance.ShowDragonMeet(EnemyTheme.Minion_First, "Dragon", "Meet it at level 20", StudioPivot.Middle, true);
            Engine.Run(1f);
            Assert.True(UnlockUI.Instance.myTweener.gameObject.activeSelf);
            Engine.Run(12f);
            Assert.False(UnlockUI.Instance.myTweener.gameObject.activeSelf);
        }

        [Fact]
        public void AnUnlockedCharacterIsAnnouncedWithTheUnlockedTitleAndSoundInEachLanguage()
        {
            Flow.Home();
            LevelPlayerPrefs.SetUnlock(60);
            UnlockManager.Instance.Initialize();
            UnlockUI.Instance.UnlockCharacterTheme(CharacterTheme.PlrCharacter_2, StudioPivot.Middle);
            Engine.Run(1f);
            Assert.Equal("Unlocked!", UnlockUI.Instance.titleText.Get());
            Assert.True(UnlockUI.Instance.GetComponent<AudioSource>().isPlaying);

            TextStrings.Instance.Initialize("AR");
            Assert.Equal("تم الفتح!", UnlockUI.Instance.titleText.Get());
        }

        [Fact]
        public void TheTutorialPanelIsMadeOnceAndShownAgain()
        {
            Flow.Map();
            Engine.Click(Flow.Button("TutorialInfo"));
            TutorialDescription panel = Object.FindObjectOfType<TutorialDescription>();
            panel.SetText(Localization.rowIds.ID_BOMB_DETAILS, Localization.rowIds.ID_BOMB);
            Assert.Equal("Bomb", panel.header.Get());
            Engine.Click(Flow.Button("CloseTutorial"));
            Engine.Run(1f);
            Assert.False(panel.gameObject.activeSelf);
            Engine.Click(Flow.Button("TutorialInfo"));
            Assert.Same(panel, Object.FindObjectOfType<TutorialDescription>());
        }
    }
}
