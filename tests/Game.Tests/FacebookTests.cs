using System;
using System.Linq;
using StandIn;
using Studio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Facebook between friends through its stand-in, with the game's server stand-in behind
    /// HTTP_PROXY: pokes, invites, gift requests, and what a sign-in and a won level report to the
    /// game services.
    /// </summary>
    public class FacebookTests : GameTest
    {
        readonly GameServer server = new GameServer(Studio.Studios.API.StudioAPI.TOKEN, StudiosAPISetting.getAPIKey());

        public FacebookTests()
        {
            Environment.SetEnvironmentVariable("HTTP_PROXY", server.ProxyUrl);
            Flow.Home();
        }

        public override void Dispose()
        {
            foreach (string setting in new[] { "HTTP_PROXY", "STANDIN_PLAYER_ID", "STANDIN_FRIENDS", "STANDIN_INVITABLE_FRIENDS" })
            {
                Environment.SetEnvironmentVariable(setting, null);
            }
            server.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// The player with this id signs in with the friends permission, after whoever was signed in.
        /// </summary>
        static void SignIn(string id, string friends)
        {
            SA.Common.Pattern.Singleton<SPFacebook>.Instance.Logout();
            Environment.SetEnvironmentVariable("STANDIN_PLAYER_ID", id);
            Environment.SetEnvironmentVariable("STANDIN_FRIENDS", friends);
            FacebookManager.Instance.LoginWithFriendsPermission();
            Engine.Run(1f);
        }

        static bool HasRequestFrom(string id)
        {
            return SA.Common.Pattern.Singleton<SPFacebook>.Instance.AppRequests.Any(request => request.FromId == id);
        }

        [Fact]
        public void APokeFromTheLevelsFriendBadgeReachesTheFriend()
        {
            SignIn("1", "2:Bea");
            FbAppRequestManager.Instance.Poke("2", null, null);

            SignIn("2", "1:Al");
            Assert.True(HasRequestFrom("1"));
        }

        [Fact]
        public void TheInviteButtonInvitesTheFriendsWhoDontPlayYet()
        {
            Environment.SetEnvironmentVariable("STANDIN_INVITABLE_FRIENDS", "7:Cy,8:Di");
            SignIn("1", "2:Bea");
            Assert.Equal(2, StudioSPFacebook.Instance.StudioInvitableFriends.Count);

            Engine.Click(Flow.Button("AddFbFriend"));
            Assert.Empty(FbAppRequestManager.Instance.ToFbArray(true));
            SignIn("8", "");
            Assert.True(HasRequestFrom("1"));
        }

        [Fact]
        public void AnAskMadeInTheGameShowsInTheFriendsGiftListIsSentFromItAnExpiredGiftIsDroppedAndTheNextAskIsAnswerable()
        {
            SignIn("1", "2:Bea");
            Flow.ToMap();
            Engine.Click(Flow.Button("AskFriend"));

            SignIn("2", "1:Al");
            var expired = new FB_AppRequest { Id = "old", FromId = "3", CreatedTime = DateTime.UtcNow.AddDays(-8), ActionType = FB_RequestActionType.ACCEPT };
            expired.Object.Id = FbGiftManager.GEM_GIFT_OBJECT_ID;
            SA.Common.Pattern.Singleton<SPFacebook>.Instance.AppRequests.Add(expired);
            Engine.Click(Flow.Button("FbGifts"));
            Engine.Run(1f);

            FbGiftItem[] gifts = UnityEngine.Object.FindObjectsOfType<FbGiftItem>();
            Assert.Single(gifts);
            Assert.Equal(TextStrings.Get(Google2u.Localization.rowIds.ID_NEED_GEMS), gifts[0].message.Get());
            Assert.DoesNotContain(expired, SA.Common.Pattern.Singleton<SPFacebook>.Instance.AppRequests);

            Engine.Click(gifts[0].actionImage.GetComponent<UnityEngine.UI.Button>());
            Engine.Click(Flow.Button("CloseGifts"));
            Engine.Run(1f);
            Assert.False(Flow.Shown("CloseGifts"));
            var ask = new FB_AppRequest { Id = "ask", FromId = "3", FromName = "Cy", CreatedTime = DateTime.UtcNow, ActionType = FB_RequestActionType.SEND };
            ask.Object.Id = FbGiftManager.LIFE_GIFT_OBJECT_ID;
            SA.Common.Pattern.Singleton<SPFacebook>.Instance.AppRequests.Add(ask);
            Engine.Click(Flow.Button("FbGifts"));
            Assert.True(Flow.Shown("CloseGifts"));
            Assert.True(gifts[0].actionImage.GetComponent<UnityEngine.UI.Button>().interactable);
            SignIn("1", "2:Bea");
            Assert.True(HasRequestFrom("2"));
        }

        [Fact]
        public void AFacebookSignInUnlocksItsAchievementAndAWonLevelRaisesTheLevelLeaderboardThatANewInstallRestores()
        {
            LoginManager.Instance.Connect();
            Engine.Run(1f);
            SignIn("1", "");
            Assert.Equal(100f, UM_GameServiceManager.Instance.GetAchievementProgress(GameServiceManager.AchievementIds.FACEBOOK));

            Flow.StartLevel(5);
            Flow.WinLevel();
            Engine.Run(1f);
            Assert.Equal(6, UM_GameServiceManager.Instance.GetCurrentPlayerScore("LevelScore", UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS_WITH_PLAYER).LongScore);

            Engine.Reset();
            NewProcess();
            Flow.Home();
            Flow.Settings();
            Engine.Click(Flow.Button("Leaderboard"));
            Assert.True(Engine.RunUntil(() => LevelPlayerPrefs.GetMaxUnlockedLevel() == 6, 10f));
        }
    }
}
