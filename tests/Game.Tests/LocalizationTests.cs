using System.Linq;
using Google2u;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LocalizationTests : GameTest
    {
        [Fact]
        public void TheLanguageChosenInSettingsAppliesToTheTextsAndIsKept()
        {
            Flow.Home();
            int changes = 0;
            TextStrings.LanguageChanged += () => changes++;
            Engine.Click(Flow.Button("Settings"));
            Engine.Click(Flow.Button("Language"));
            Engine.Run(1f);

            LanguageButton[] buttons = Object.FindObjectsOfType<LanguageButton>();
            Assert.Equal(new[] { "English", "العربية" }, buttons.Select(b => b.displayText.Get()));
            Engine.Click(buttons[1].GetComponent<Button>());

            Assert.Equal("AR", TextStrings.Instance.LanguageCode);
            Assert.True(TextStrings.IsRTL);
            Assert.True(TextStrings.Instance.IsUnicode);
            Assert.Equal("AR", PlayerPrefs.GetString("LanguageCode"));
            Assert.Equal(1, changes);
            Assert.Equal("طريقة اللعب", TextStrings.Get(Localization.rowIds.ID_HOW_TO_PLAY));
            ItemManager.Instance.AddLife(1, true, false);
            Engine.Run(1f);
            Assert.Same(TextStrings.Instance.unicodeFont, GameObject.Find("LifeTimer").GetComponent<Text>().font);

            Engine.Click(Flow.Button("Language"));
            Engine.Run(1f);
            Engine.Click(Flow.Button("CloseLanguage"));
            Engine.Run(1f);
            Assert.Null(Object.FindObjectOfType<LanguageUIContent>());
        }

        [Theory]
        [InlineData(SystemLanguage.Arabic, "AR")]
        [InlineData(SystemLanguage.French, "EN")]
        public void FirstLaunchTakesTheDeviceLanguageWhenTheGameHasIt(SystemLanguage device, string expected)
        {
            Engine.SystemLanguage = device;

            Assert.Equal(expected, TextStrings.Instance.LanguageCode);
            Assert.False(string.IsNullOrEmpty(TextStrings.Get(Localization.rowIds.ID_YES)));
        }
    }
}
