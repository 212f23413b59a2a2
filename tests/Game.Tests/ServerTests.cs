using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using StandIn;
using Studio.Studios.API;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game against its server's stand-in on a free local port, reached through HTTP_PROXY.
    /// </summary>
    public class ServerTests : GameTest
    {
        readonly GameServer server = new GameServer(StudioAPI.TOKEN);
        readonly string key = GameServer.Key(StandInLocalPlayer.Id, "BubbleIcePop");

        public ServerTests()
        {
            Environment.SetEnvironmentVariable("HTTP_PROXY", server.ProxyUrl);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("HTTP_PROXY", null);
            server.Dispose();
            base.Dispose();
        }

        static int MaxLevelOn(string json)
        {
            return JObject.Parse(json).Value<int>("MaxUnlockLevel");
        }

        void LogIn()
        {
            Flow.Home();
            FacebookManager.Instance.Login();
        }

        [Fact]
        public void AFirstLoginCreatesThePlayersRecordFromTheirProgress()
        {
            LevelPlayerPrefs.SetUnlock(7);

            LogIn();

            Assert.True(Engine.RunUntil(() => server.Records.ContainsKey(key), 10f));
            Assert.Equal(7, MaxLevelOn(server.Records[key]));
        }

        [Fact]
        public void ARecordFurtherAheadUnlocksTheMapWithStarsOnTheLevelsPassed()
        {
            server.Records[key] = "{\"MaxUnlockLevel\":30}";

            LogIn();

            Assert.True(Engine.RunUntil(() => LevelPlayerPrefs.GetMaxUnlockedLevel() == 30, 10f));
            Assert.InRange(LevelPlayerPrefs.GetStar(12), 1, 3);
        }

        [Fact]
        public void ProgressAheadOfTheServerIsUploaded()
        {
            server.Records[key] = "{\"MaxUnlockLevel\":5}";
            LevelPlayerPrefs.SetUnlock(20);

            LogIn();

            Assert.True(Engine.RunUntil(() => MaxLevelOn(server.Records[key]) == 20, 10f));
        }

        [Fact]
        public void ANewerLevelTableFromTheWebReplacesTheShippedOneOnceTheDeviceIsOnline()
        {
            string[] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/MapData/GameLevelsConfigNew.csv"));
            rows[0] = "version,2";
            rows[2] = "1,1020,2040,3060,40,2,5,4,30,0";
            server.Files["/game/GameLevelsConfigNew.csv"] = string.Join("\n", rows);
            Engine.Reachability = NetworkReachability.NotReachable;
            Flow.Home();
            string offline = null;
            Studio.DownloadText.Instance.Download(LevelsConfigDownloader.CLOUD_PATH, text => offline = text, false);
            // A failed download is not answered as a downloaded text.
            Assert.False(Engine.RunUntil(() => offline != null, 5f));
            Assert.NotEqual(45, GlobalData.LevelConfigDataMap[1].Balls);

            Engine.Restart();
            Flow.Home();

            Assert.True(Engine.RunUntil(() => GlobalData.LevelConfigDataMap[1].Balls == 45, 10f));
            Assert.Equal(2, LevelsConfigDownloader.Instance.levelConfigVersion);
        }

        [Fact]
        public void AnAdminGiftServedOverHttpsForThisDeviceIsOfferedAtHomeInOneDialogAndPaidOnce()
        {
            Flow.Home();
            string device = Studio.StudioSingleton<Studio.StudioIdentifiers>.Instance.StudioAdvertiserId;
            server.Files["/bubbleicepop/GiftConfig.csv"] = "version,2\nLevel,CoinsCount,LevelsOpen,GiftCode,Message,Title\n" + device + ",40,0,77,Sorry for the trouble,A gift\n";
            GameGiftConfigDownloader.Instance.DownloadNow();

            Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Studio.StudioDialogButton>() != null, 10f));
            Engine.Pause();
            Engine.Resume();
            Engine.Run(5f);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Studio.StudioDialogButton>());
            Engine.Click(UnityEngine.Object.FindObjectOfType<Studio.StudioDialogButton>().Buttons[0]);
            Engine.Run(2f);
            Assert.Equal(40, ItemManager.Gems);

            GameGiftConfigDownloader.Instance.DownloadNow();
            Engine.Run(5f);
            Assert.Equal(40, ItemManager.Gems);
        }

        [Fact]
        public void AfterAFacebookSignInTheProfileShowsTheDownloadedPictureAlsoOffline()
        {
            LogIn();
            Assert.True(Engine.RunUntil(() => Studio.DownloadImage.Instance.IsValidTex2D(StudiosLBCanvas.Instance.MyPhoto), 20f));
            Engine.Click(Flow.Button("MyPhoto"));
            Assert.NotNull(Flow.Button("MyPhoto").GetComponent<UnityEngine.UI.Image>().overrideSprite);

            // A picture cached six days ago is shown, then fetched afresh and shown again.
            string friendPicture = "https://graph.facebook.com/friend/picture?width=128&height=128";
            var served = new List<Texture2D>();
            Studio.DownloadImage.Instance.Download(friendPicture, served.Add);
            Assert.True(Engine.RunUntil(() => served.Count == 1, 10f));
            foreach (string file in Directory.GetFiles(Path.Combine(Application.persistentDataPath, "img"))) File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddDays(-6));
            served.Clear();
            Studio.DownloadImage.Instance.Download(friendPicture, served.Add);
            Engine.Run(5f);
            Assert.Equal(2, served.Count);

            Engine.Reachability = NetworkReachability.NotReachable;
            server.Dispose();
            Texture2D cached = null;
            Studio.DownloadImage.Instance.Download(StudioSPFacebook.Instance.GetProfilePicUrl(SA.Common.Pattern.Singleton<SPFacebook>.Instance.userInfo), photo => cached = photo);
            Assert.True(Engine.RunUntil(() => cached != null, 5f));
            Assert.True(Studio.DownloadImage.Instance.IsValidTex2D(cached));
        }

        [Fact]
        public void AnUnreachableServerLeavesProgressAsItWasAndIsLogged()
        {
            server.Dispose();
            LevelPlayerPrefs.SetUnlock(9);
            var log = new List<string>();
            Application.logMessageReceived += (condition, stack, type) => log.Add(condition);

            LogIn();

            Assert.True(Engine.RunUntil(() => log.Exists(line => line.StartsWith("Lambda: ")), 10f));
            Assert.Equal(9, LevelPlayerPrefs.GetMaxUnlockedLevel());
        }
    }
}
