using System;
using System.Linq;
using StandIn;
using Studio;
using Studio.Studios;
using Studio.Studios.API;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The online layer against the server's stand-in on a free local port: sign-in, friends'
    /// scores, the player's data, the device record and receipts.
    /// </summary>
    public class OnlineTests : GameTest
    {
        readonly GameServer server = new GameServer(StudioAPI.TOKEN, StudiosAPISetting.getAPIKey());

        public OnlineTests()
        {
            Environment.SetEnvironmentVariable("HTTP_PROXY", server.ProxyUrl);
        }

        public override void Dispose()
        {
            foreach (string setting in new[] { "HTTP_PROXY", "STANDIN_PLAYER_ID", "STANDIN_FRIENDS" })
            {
                Environment.SetEnvironmentVariable(setting, null);
            }
            server.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// A player on a new install, signed in to Facebook with the friends permission.
        /// </summary>
        static void SignIn(string id, string friends, int maxLevel)
        {
            Engine.Reset();
            Environment.SetEnvironmentVariable("STANDIN_PLAYER_ID", id);
            Environment.SetEnvironmentVariable("STANDIN_FRIENDS", friends);
            Flow.Home();
            for (int level = 1; level < maxLevel; level++)
            {
                LevelPlayerPrefs.SetScore(level, 1500 + level);
            }
            LevelPlayerPrefs.SetUnlock(maxLevel);
            FacebookManager.Instance.LoginWithFriendsPermission();
            Assert.True(Engine.RunUntil(() => SELDAVEX.Instance.IsConnected, 5f));
        }

        [Fact]
        public void FacebookFriendsSeeEachOthersLevelsAndALevelCardRanksTheirScoresOnItWhereATapPokes()
        {
            SignIn("2001", "2002:Bea", 12);
            string ann = SELDAVEX.Instance.UserId;
            Assert.True(Engine.RunUntil(() => SELDAVEX.Instance.ScoreManager.GetScore(ann, 11) == 1511, 60f));

            SignIn("2002", "2001:Ann", 5);
            string bea = SELDAVEX.Instance.UserId;
            Assert.True(Engine.RunUntil(() => SELDAVEX.Instance.ScoreManager.GetUserMaxLevelScore(ann) == 11, 60f));
            Assert.Equal(1503, SELDAVEX.Instance.ScoreManager.GetScore(ann, 3));
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.DALMELIX_LEADERBOARD);
            Engine.Run(1f);
            Assert.Contains(StudiosLBCanvas.Instance.LevelScoreList, friend => friend.UserId == ann && friend.Score == 11);
            Assert.True(Engine.RunUntil(() => SELDAVEX.Instance.ScoreManager.GetMyScore(4) == 1504, 60f));

            Flow.ToMap();
            LevelSelectController.ShowPlayDialog(3);
            Assert.True(Engine.RunUntil(() => StudiosLBCanvas.Instance.spawnedFriends.Count(row => row.gameObject.activeInHierarchy) == 2, 10f));
            Assert.Equal(new long[] { 1503, 1503 }, StudiosLBCanvas.Instance.LevelScoreList.Select(friend => friend.Score));
            Assert.Equal(ann, StudiosLBCanvas.Instance.LevelScoreList[0].UserId);
            Assert.Equal(new[] { true, false }, StudiosLBCanvas.Instance.spawnedFriends.Select(row => row.crown.gameObject.activeSelf));
            Engine.Click(StudiosLBCanvas.Instance.spawnedFriends[0].GetComponent<UnityEngine.UI.Button>());

            SignIn("2001", "2002:Bea", 12);
            Assert.True(Engine.RunUntil(() => SELDAVEX.Instance.ScoreManager.GetUserMaxLevelScore(bea) == 4, 60f));
            Assert.Contains(SA.Common.Pattern.Singleton<SPFacebook>.Instance.AppRequests, request => request.FromId == "2002");
        }

        [Fact]
        public void ThePlayersDataSavedFromOneInstallIsRestoredToAFreshOne()
        {
            SignIn("2003", "", 15);
            Assert.True(Engine.RunUntil(() => SELDAVEX.Instance.ScoreManager.GetMyScore(14) == 1514, 60f));
            server.Records.Clear();

            SignIn("2003", "", 1);

            Assert.True(Engine.RunUntil(() => LevelPlayerPrefs.GetMaxUnlockedLevel() >= 15, 60f));
            Assert.True(LevelPlayerPrefs.GetScore(14) >= 1514);
        }

        [Fact]
        public void TheDeviceIsRegisteredAndItsPurchaseTierFetchedAndKept()
        {
            Flow.Home();
            server.Tiers[StudioIdentifiers.Instance.StudioAdvertiserId] = 30f;

            Assert.True(Engine.RunUntil(() => AdvManager.Instance.GlobalTierValue == 30f, 30f));
            Engine.Quit();
            server.Dispose();
            Engine.Restart();
            Flow.Home();
            Assert.Equal(30f, AdvManager.Instance.GlobalTierValue);
        }

        [Fact]
        public void ALogoutClearsTheIdentityAndTheNextLoginStartsTheLayerAgain()
        {
            SignIn("2004", "", 3);
            string identity = SELDAVEX.Instance.UserId;

            SA.Common.Pattern.Singleton<SPFacebook>.Instance.Logout();
            Assert.False(SELDAVEX.Instance.IsInitialized);
            Assert.True(string.IsNullOrEmpty(SELDAVEX.Instance.UserId));

            FacebookManager.Instance.LoginWithFriendsPermission();
            Assert.True(Engine.RunUntil(() => SELDAVEX.Instance.IsConnected, 5f));
            Assert.Equal(identity, SELDAVEX.Instance.UserId);
        }
    }
}
