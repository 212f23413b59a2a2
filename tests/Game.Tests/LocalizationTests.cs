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

        static LanguageUIContent LanguagePopupContent()
        {
            return Engine.Build(() =>
            {
                var panel = new GameObject("LanguageUIContent");
                panel.AddComponent<PlaneTweener>();
                LanguageUIContent content = panel.AddComponent<LanguageUIContent>();
                content.parent = Ui.Child(panel, "Grid").transform;
                GameObject template = Ui.Button(panel, "LanguageButton").gameObject;
                content.buttonPrefab = template.AddComponent<LanguageButton>();
                content.buttonPrefab.displayText = template.GetComponentInChildren<StudioText>();
                return content;
            });
        }

        [Fact]
        public void LanguagePopupListsEachLanguageAndChoosingOneAppliesIt()
        {
            Engine.Build(() => new GameObject("TextStrings").AddComponent<TextStrings>());
            G2UText title = Engine.Build(() => { G2UText t = Ui.Child(null, "Title").AddComponent<G2UText>(); t.gameObject.AddComponent<Text>(); t.textId = Localization.rowIds.ID_OK; return t; });
            int changes = 0;
            TextStrings.LanguageChanged += () => changes++;
            LanguageUIContent content = LanguagePopupContent();
            Assert.Equal("OK", title.Get());

            content.Show();
            LanguageButton[] buttons = content.parent.GetComponentsInChildren<LanguageButton>();
            Assert.Equal(new[] { "English", "العربية" }, buttons.Select(b => b.displayText.Get()));
            Engine.Click(buttons[1].GetComponent<Button>());

            Assert.Equal("AR", TextStrings.Instance.LanguageCode);
            Assert.Equal("العربية", TextStrings.Instance.LanguageValue);
            Assert.True(TextStrings.IsRTL);
            Assert.True(TextStrings.Instance.IsUnicode);
            Assert.Equal("AR", PlayerPrefs.GetString("LanguageCode"));
            Assert.Equal(1, changes);
            Assert.Equal("حسنًا", title.Get());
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
