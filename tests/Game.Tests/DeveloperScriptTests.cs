using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The developers' own scripts, run on the stand-in as the editor or a test build runs them.
    /// </summary>
    public class DeveloperScriptTests : GameTest
    {
        [Fact]
        public void TheLevelShuffleDryRunPlansEachBatchAndWritesNothing()
        {
            Engine.DataPath = Path.Combine(Path.GetTempPath(), "game-standin", System.Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(Engine.DataPath + "/Bubble Shooter Original/Resources/MapData/");
            Directory.CreateDirectory(folder + "Levels");
            var rows = new List<string> { "Level,Birds,Balls" };
            for (int level = 101; level <= 1500; level++)
            {
                rows.Add(level + ",1," + level);
                File.WriteAllText(folder + "Levels/config_level_data_" + level + ".txt", "board " + level);
            }
            File.WriteAllLines(folder + "GameLevelsConfigNew.csv", rows);
            var log = new List<string>();
            Application.logMessageReceived += (condition, stack, type) => log.Add(condition);

            new GameObject("Shuffle").AddComponent<EditorLevelShuffle>();
            Engine.Frame();

            Assert.Equal(28, log.Count(line => line.StartsWith("Shuffling [")));
            Assert.Contains("Shuffling [1451 , 1500]", log.Last(line => line.StartsWith("Shuffling [")));
            Assert.Equal(rows, File.ReadAllLines(folder + "GameLevelsConfigNew.csv"));
            Assert.Equal("board 120", File.ReadAllText(folder + "Levels/config_level_data_120.txt"));
        }

        [Fact]
        public void TheTestSwitchTurnsTestModeOnUnlocksEveryLevelAndIsKept()
        {
            Assert.True(Scenes.Boot());
            new GameObject("TestButton").AddComponent<TestButton>();
            Engine.Frame();
            Assert.False(AppConfig.TEST);

            Engine.ClickGui("REAL");

            Assert.True(AppConfig.TEST);
            Assert.Equal(2700, LevelPlayerPrefs.GetMaxUnlockedLevel());
            Engine.Quit();
            Engine.Restart();
            new GameObject("TestButton").AddComponent<TestButton>();
            AppConfig.TEST = false;
            Engine.Frame();
            Assert.True(AppConfig.TEST);
            AppConfig.TEST = false;
        }
    }
}
