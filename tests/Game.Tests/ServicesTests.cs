using System.Linq;
using Studio;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game over its outside services: the store, ads, Facebook, game services, notifications
    /// and analytics, each through the stand-in the host gives.
    /// </summary>
    public class ServicesTests : GameTest
    {
        public ServicesTests()
        {
            Flow.Home();
            LevelPlayerPrefs.SetUnlock(50);
            UnlockManager.Instance.Initialize();
        }

        static void OpenGemShop()
        {
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Test");
            Engine.Run(1f);
        }

        [Fact]
        public void AnUnpaidPurchaseCreditsNothingAndAPaidOneCreditsItsGemsOnceOrItsLevelUp()
        {
            OpenGemShop();
            int gems = ItemManager.Gems;

            Engine.Click(Flow.Button("CoinsSmall"));
            Engine.Run(2f);
            Assert.Equal(gems, ItemManager.Gems);
            Assert.True(StudioToast.Instance.IsVisible);

            Engine.Run(8f);
            UM_InAppPurchaseManager.PayNextPurchase();
            Engine.Click(Flow.Button("CoinsSmall"));
            Engine.Run(3f);
            Assert.Equal(gems + 75, ItemManager.Gems);

            UM_InAppPurchaseManager.PayNextPurchase();
            Engine.Click(Flow.Button("LevelUp"));
            Assert.True(LevelSelectController.UsingLevelUp);
        }

        [Fact]
        public void DuringAGemSaleTheMapsSaleButtonShowsTheShopRowItsTagAndCreditedCountAndTheFooterTheSalesEnd()
        {
            Flow.ToMap();
            SaleAdButton saleButton = Object.FindObjectOfType<SaleAdButton>();
            Assert.True(saleButton.backupButton.activeSelf);
            var sale = new DailySale.SaleInfo(50, DailySale.SaleInfo.Type.IN_APP_BONUS, System.DateTime.UtcNow, 24);
            DailySale.AddActive(sale);
            Engine.Seed(1);
            saleButton.gameObject.SetActive(false);
            saleButton.gameObject.SetActive(true);
            Assert.True(saleButton.content.activeSelf && saleButton.GetComponent<Image>().enabled);
            Assert.False(saleButton.backupButton.activeSelf);
            OpenGemShop();
            Engine.Run(5f);
            InAppItem row = Object.FindObjectsOfType<InAppItem>().First(item => item.productId == "CoinsSmall");
            Assert.True(row.hangerDiscount.gameObject.activeSelf);
            Assert.Equal("112", row.count.text);
            Assert.StartsWith("+50% more gems, ends in ", Object.FindObjectOfType<SaleFooter>().GetComponentInChildren<StudioText>().Get());

            UM_InAppPurchaseManager.PayNextPurchase();
            Engine.Click(Flow.Button("CoinsSmall"));
            Engine.Run(3f);
            Assert.Equal(112, ItemManager.Gems);
            Engine.Run(8f);
            Assert.Empty(Object.FindObjectsOfType<MoveMe>());
            DailySale.Remove(sale);
        }

        [Fact]
        public void PaidPurchasesAddTheirPriceToTheSpendThatRaisesThePriceFactor()
        {
            UM_InAppPurchaseManager.Prices["CoinsSmall"] = 7f;
            for (int i = 0; i < 3; i++)
            {
                UM_InAppPurchaseManager.PayNextPurchase();
                BillingManager.Instance.Purchase("CoinsSmall");
            }
            Assert.Equal(21, LocalAnalytics.Instance.GetDollarsInAppPurchase());
            Assert.Equal(1.1f * 1.2f, AppConfig.ConfigAdjustFactor, 3);
            Assert.Null(BuyDialog.Instance.BuyItem("CoinsHuge"));
        }

        [Fact]
        public void BillingNotConnectedIsToldInTheSaleFooterAsksToEnableItAndConnectsWhenClosed()
        {
            Engine.Restart();
            Engine.Reachability = NetworkReachability.NotReachable;
            Flow.Home();
            Assert.False(UM_InAppPurchaseManager.Client.IsConnected);
            var sale = new DailySale.SaleInfo(40, DailySale.SaleInfo.Type.IN_APP_BONUS, System.DateTime.UtcNow, 24);
            DailySale.AddActive(sale);
            OpenGemShop();
            Engine.Run(1f);
            Assert.Equal(TextStrings.Get(Google2u.Localization.rowIds.ID_ENABLE_IAP), Object.FindObjectOfType<SaleFooter>().GetComponentInChildren<StudioText>().Get());
            DailySale.Remove(sale);
            Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

            Engine.Click(Flow.Button("CoinsSmall"));
            Engine.Click(Object.FindObjectOfType<StudioDialogButton>().Buttons[0]);
            Engine.Run(1f);

            Assert.True(UM_InAppPurchaseManager.Client.IsConnected);
        }

        [Fact]
        public void RestoreIsOfferedOnIosOnlyAndAsksTheStore()
        {
            OpenGemShop();
            Assert.False(Flow.Shown("Restore"));
            Engine.Restart();
            Engine.Platform = RuntimePlatform.IPhonePlayer;
            Flow.Home();
            OpenGemShop();
            bool asked = false;
            UM_InAppPurchaseManager.Client.OnRestoreFinished += result => asked = true;

            Engine.Click(Flow.Button("Restore"));

            Assert.True(asked);
        }

        [Fact]
        public void ARewardedVideoIsOfferedOnlyWhenOneIsReadyAndGivesGems()
        {
            Flow.ToMap();
            Assert.False(Flow.Shown("RewardedVideo"));
            GoogleMobileAd.MakeAdsReady(false, true);
            Flow.ToMap();
            int gems = ItemManager.Gems;

            Engine.Click(Flow.Button("RewardedVideo"));
            Engine.Run(1f);
            Engine.Click(Flow.Button("WatchVideo"));
            Engine.Run(3f);

            Assert.True(ItemManager.Gems > gems);
        }

        [Fact]
        public void AnInterstitialIsShownAtAPlacementOnlyWhenItsRulesAllow()
        {
            GoogleMobileAd.MakeAdsReady(true, false);
            bool shown = false;
            GoogleMobileAd.OnInterstitialOpened += () => shown = true;
            LevelPlayerPrefs.SetUnlock(300);
            UnlockManager.Instance.Initialize();
            LocalAnalytics.Instance.LocalData.TotalPlayTimeMin = 120;
            Assert.False(AdvLocationManager.Instance.ShowAd(AdLocation.LOCAL_GIFT));

            Engine.Run(31f);
            Assert.True(AdvLocationManager.Instance.ShowAd(AdLocation.LOCAL_GIFT));
            Engine.Run(2f);
            AdvLocationManager.Instance.ShowAd(AdLocation.LOCAL_GIFT);
            Engine.Run(1f);

            Assert.True(shown);
            Assert.False(AdvLocationManager.Instance.ShowAd(AdLocation.LOCAL_GIFT));
        }

        [Fact]
        public void FacebookLogsInFromHomeAndOutFromTheSettings()
        {
            int gems = ItemManager.Gems;
            Engine.Click(Flow.Button("FbLogin"));
            Assert.True(Engine.RunUntil(() => FacebookManager.Instance.IsLoggedIn, 5f));
            Assert.Equal(gems + 25, ItemManager.Gems);
            Assert.False(Flow.Shown("FbInfo"));

            Flow.Settings();
            Engine.Click(Flow.Button("FbSetting"));
            StudioDialogButton dialog = Object.FindObjectOfType<StudioDialogButton>();
            Engine.Click(dialog.Buttons[0]);

            Assert.False(FacebookManager.Instance.IsLoggedIn);
        }

        /// <summary>
        /// A day after the install, on the map: the free rewards panel that this button opens, its
        /// action tapped and the reward collected.
        /// </summary>
        static void EarnSocialReward(string panel, string action)
        {
            UnbiasedTime.Offset = System.TimeSpan.FromHours(25);
            Flow.ToMap();
            Engine.Click(Flow.Button(panel));
            Engine.Run(1f);
            Engine.Click(Flow.Button(action));
            Engine.Run(1f);
            Engine.Click(Flow.Button("CollectSocialReward"));
            Engine.Run(3f);
        }

        [Fact]
        public void ASocialRewardIsGrantedOncePerCooldown()
        {
            int gems = ItemManager.Gems;
            EarnSocialReward("FreeSocialRewards", "TWITTER_POST");
            Assert.True(ItemManager.Gems > gems);
            gems = ItemManager.Gems;

            Engine.Run(1f);
            Engine.Click(Flow.Button("TWITTER_POST"));
            Engine.Run(1f);
            Assert.False(SocialRewardsUI.Instance.IsRewardPending);
            Assert.Equal(gems, ItemManager.Gems);

            Engine.Click(Flow.Button("CloseSocialRewards"));
            Engine.Run(1f);
            Assert.False(SocialRewardsUI.Instance.myTweener.gameObject.activeSelf);
        }

        [Fact]
        public void TheFacebookLoginRewardPaysAPlayerWhoOnceGrantedTheFriendsPermission()
        {
            FacebookManager.Instance.LoginWithFriendsPermission();
            SA.Common.Pattern.Singleton<SPFacebook>.Instance.Logout();
            int gems = ItemManager.Gems;
            EarnSocialReward("FreeSocialRewards", "FB_LOGIN");
            Assert.True(ItemManager.Gems > gems);
        }

        [Fact]
        public void ThePhotoPermissionPopupRunsItsCallbackOnceItIsAnswered()
        {
            int calls = 0;
            StudioPermissionRequester.Instance.RequestExtPermForPhoto(() => calls++);
            Assert.Equal(0, calls);

            Assert.True(Engine.ClickPopup(TextStrings.Get(Google2u.Localization.rowIds.ID_OKAY)));
            Assert.Equal(1, calls);
        }

        [Fact]
        public void TheFreeLivesPanelRefillsLivesForASocialAction()
        {
            ItemManager.Instance.SpendLife(3);
            EarnSocialReward("FreeLives", "TWITTER_POST");
            Assert.True(ItemManager.Lifes > 1);
        }

        [Fact]
        public void TheGameServiceSignsInOpensAchievementsAndTheLeaderboardAndGetsLevelAchievements()
        {
            Flow.Settings();

            Engine.Click(Flow.Button("Achievements"));
            Assert.True(LoginManager.Instance.IsConnected);
            Engine.Run(1f);
            Engine.Click(Flow.Button("Achievements"));
            Assert.Equal("achievements", UM_GameServiceManager.Instance.ShownUI);
            Engine.Run(1f);
            Engine.Click(Flow.Button("Leaderboard"));
            Assert.StartsWith("leaderboard", UM_GameServiceManager.Instance.ShownUI);

            GameServiceManager.Instance.ReportAllLevelAchievements(20);
            Assert.Equal(100f, UM_GameServiceManager.Instance.GetAchievementProgress(GameServiceManager.AchievementIds.PRIMARYSCHOOL));
        }

        [Fact]
        public void RemindersAreScheduledAndTheLifeReminderFollowsItsToggle()
        {
            Engine.Run(40f);
            Assert.Contains(StandInNotifications.Scheduled, n => n.delaySeconds == 25 * 3600);
            Assert.Contains(StandInNotifications.Scheduled, n => n.title.Contains("sale"));
            foreach (var sale in StandInNotifications.Scheduled.Where(n => n.title.Contains("sale")))
            {
                System.DateTime start = System.DateTime.UtcNow.AddSeconds(sale.delaySeconds).AddMinutes(1).Date;
                Assert.Equal(0, (int)(start - System.DateTime.MinValue).TotalDays % 3);
            }
            StudioEventManager.Instance.ResetRegisterEventHours(SpinWheelUI.MY_EVENT_KEY, SpinWheelUI.MY_EVENT_HOURS);
            ItemManager.Instance.AddSpin(1, true);
            Assert.Contains(StandInNotifications.Scheduled, n => n.delaySeconds > 86000 && n.delaySeconds <= 86400);
            ItemManager.Instance.SpendLife(ItemManager.Lifes - 2);
            int full = (ItemManager.CapOfLife - ItemManager.Lifes) * 960;
            Assert.Contains(StandInNotifications.Scheduled, n => n.delaySeconds == full);

            Flow.Settings();
            Engine.Click(Flow.Button("LifeNotification"));
            ItemManager.Instance.SpendLife(1);

            Assert.False(StudioSetting.Instance.userSetting.lifeNotificationOn);
            Assert.DoesNotContain(StandInNotifications.Scheduled, n => n.delaySeconds == full || n.delaySeconds == full + 960);
        }

        [Fact]
        public void AnalyticsHitsGoOutWithTheirDimensions()
        {
            StudioGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", "MapQuest");
            Engine.Run(1f);

            Assert.Contains(SA.Analytics.Google.Manager.Client.Hits, hit => hit.ContainsValue("MapButtonClicked") && hit.Keys.Any(k => k.StartsWith("cd") && k.Length > 2));
        }
    }
}
