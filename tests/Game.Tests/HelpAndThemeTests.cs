using System.Linq;
using Studio;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The help screens and the theme gallery, opened from the map.
    /// </summary>
    public class HelpAndThemeTests : GameTest
    {
        public HelpAndThemeTests()
        {
            Flow.Map();
        }

        [Fact]
        public void HowToPlayShowsWhatUnlocksOnTheLevelAndTheGuideListsBoostersAndBubbles()
        {
            LevelPlayerPrefs.SetUnlock(7);
            UnlockManager.Instance.Initialize();
            GlobalData.SetCurrentLevel(7);
            Flow.Settings();

            Engine.Click(Flow.Button("Help"));
            Engine.Run(1f);
            Assert.Equal(BoostType.Bomb.GetName(), Object.FindObjectOfType<BirdHelp>().heading.Get());
            Assert.Equal("How to Play", Object.FindObjectOfType<HowToPlayHelp>().howToPlay.GetComponent<UnityEngine.UI.Text>().text);

            Engine.Click(Flow.Button("BubbleGuide"));
            Engine.Run(1f);
            string[] lines = Object.FindObjectsOfType<StudioText>().Where(t => t.transform.parent.name.EndsWith("(Clone)")).Select(t => t.Get()).ToArray();
            Assert.Equal(19, lines.Length);
            Assert.DoesNotContain(lines, line => line.Length == 0);
            Assert.Contains(TextStrings.Get(Google2u.Localization.rowIds.ID_UNLOCK_TEXT) + ": 42", lines);
        }

        [Fact]
        public void TheGalleryPagesThroughCharactersShowsTheLockedOnesLevelAndSelectsAnUnlockedOne()
        {
            Engine.Click(Flow.Button("Themes"));
            Engine.Run(1f);
            ThemeUI gallery = ThemeUI.Instance;

            Engine.Click(Flow.Button("NextTheme"));
            Engine.Click(Flow.Button("SelectTheme"));
            Assert.Equal(CharacterTheme.PlrCharacter_1, BubbleThemeManager.Instance.charTheme);
            Assert.True(gallery.selectedObj.activeSelf);

            Engine.Click(Flow.Button("NextTheme"));
            Assert.True(gallery.lockObj.activeSelf);
            Assert.EndsWith(" 51", gallery.lockDesc.Get());

            Engine.Click(Flow.Button("TabDRAGON"));
            Assert.Equal(ThemeUI.TabType.DRAGON, gallery.selectedTab);
        }
    }
}
