using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Ways through the game that several tests start from.
    /// </summary>
    public static class Flow
    {
        /// <summary>
        /// A player installed an hour ago, back at home.
        /// </summary>
        public static void Home()
        {
            Assert.True(Scenes.Boot());
            Studio.StudioPlayerPrefs.SetDate("LocalAnalytics.FirstSession", System.DateTime.UtcNow.AddHours(-1));
        }

        public static void Map()
        {
            Home();
            ToMap();
        }

        /// <summary>
        /// From home, or again from the map, to the map.
        /// </summary>
        public static void ToMap()
        {
            SELDAVEXLoading.Instance.ShowLevelLoadingEffect(4);
            Engine.Run(1f);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 4 && MapWorldManager.Instance.worlds.Count > 0 && Loaded(), 20f));
        }

        /// <summary>
        /// Into a level from home, as a tap on its map card would start it.
        /// </summary>
        public static void Level(int level)
        {
            Home();
            StartLevel(level);
        }

        /// <summary>
        /// Into a level from where the player is, as a tap on its map card would start it.
        /// </summary>
        public static void StartLevel(int level)
        {
            LevelPlayerPrefs.SetUnlock(level);
            GlobalData.SetCurrentLevel(level);
            SELDAVEXLoading.Instance.ShowLevelLoadingEffect(5);
            Assert.True(Engine.RunUntil(() => GameplayController.HasInstance && GameplayController.Instance.gameStarted && Loaded(), 20f));
        }

        /// <summary>
        /// Every bird of the level lands, as the board reports them, and the win menu shows.
        /// </summary>
        public static void WinLevel()
        {
            for (int i = 0; i < GameplayController.Instance.requiredSquirrel; i++) GameplayAnimReporter.Instance.BirdLanded();
            Assert.True(Engine.RunUntil(() => GameSceneController.Instance.WinMenu.activeSelf, 10f));
        }

        /// <summary>
        /// The loading screen is gone and takes taps no more.
        /// </summary>
        public static bool Loaded()
        {
            return !SELDAVEXLoading.Instance.content.activeSelf && SELDAVEXLoading.Instance.IsSnowFlakeHidden();
        }

        /// <summary>
        /// The settings panel, opened as its button opens it.
        /// </summary>
        public static SettingToggle Settings()
        {
            SettingToggle settings = Resources.FindObjectsOfTypeAll<SettingToggle>()[0];
            settings.gameObject.SetActive(true);
            settings.Show(Studio.StudioPivot.None);
            return settings;
        }

        public static bool Shown(string name)
        {
            return Object.FindObjectsOfType<Button>().Any(b => b.name == name);
        }

        public static Button Button(string name)
        {
            return Object.FindObjectsOfType<Button>().First(b => b.name == name);
        }
    }
}
