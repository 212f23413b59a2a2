/*
 * Grants rewards for social actions: Facebook login, invite and post, Twitter post, and rewarded
 * video. Each action has a check and an Act path. The Facebook and Twitter paths each use a
 * StudioEventManager key, registered in Initialize, as a cooldown. When the platform reports
 * success, the path checks the key again, resets it to the action's hours, and passes the reward
 * to RewardUser, which shows it and raises OnRewarded. Login and Twitter results arrive later, so
 * their rewards wait in fields until then. Coin amounts per action are rolled in SetCoinReward and
 * read by GetCoinReward and GetTotalRewardValue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using Google2u;
using Studio;

namespace Studio
{
    public class StudioSocialRewarder : StudioSingleton<StudioSocialRewarder>
    {
        /// <summary>
        /// A reward type plus an amount; the parameterless constructor gives one LIFE.
        /// </summary>
        public class Reward
        {
            public RewardType type;
            public int quantity;
            public Reward()
            {
                type = RewardType.LIFE;
                quantity = 1;
            }

            public Reward(RewardType type)
            {
                this.type = type;
                this.quantity = 1;
            }

            public Reward(RewardType type, int quantity)
            {
                this.type = type;
                this.quantity = quantity;
            }

            public override string ToString()
            {
                return string.Format ("[{0}:{1}]", type.ToString (), quantity);
            }
        }

        /// <summary>
        /// Starts as an empty delegate so that RewardUser can invoke it without a null check.
        /// </summary>
        public static System.Action OnRewarded = () => { };

        /// <summary>
        /// When true, CanShowRewards and the level gates in the Twitter and invite checks are
        /// bypassed, and Initialize logs a marker error.
        /// </summary>
        static bool TEST_SOCIAL_REWARDS = false;

        /// <summary>
        /// After each rewarded success, the action's key is reset to its hours through
        /// ResetRegisterEventHours.
        /// </summary>
        private const int TwitterPostHours = 120;
        private const string TwitterPostKey = "SocialRewarder.TwitterPostKey";
        /// <summary>
        /// Holds the reward between PostToTwitter and the asynchronous TwitterPostCompleted; a
        /// newer post overwrites it.
        /// </summary>
        private Reward twitterReward = null;

        private const int FbLoginHours = 150;
        private const string FbLoginKey = "SocialRewarder.FbLoginKey";
        /// <summary>
        /// Set by FbLogin and handed out in OnFbLogin. If a login arrives while this is still null,
        /// the login cooldown is reset anyway and RewardUser returns without rewarding.
        /// </summary>
        private Reward pendingFbLoginReward = null;

        private const int FbInviteHours = 40;
        private const string FbInviteKey = "SocialRewarder.FbInviteKey";

        private const int FbPostHours = 100;
        private const string FbPostKey = "SocialRewarder.FbPostKey";

        /// <summary>
        /// Empty until SetCoinReward runs, so GetCoinReward returns 0 for every action before then.
        /// </summary>
        Dictionary<RewardAction, int> coinRewards = new Dictionary<RewardAction, int>();

        private void RewardUser(Reward reward)
        {
            if (reward == null) {
                return;
            }

            // SocialRewardsUI presents the reward, and then OnRewarded lets other code react.
            StudioSingletonSafe<SocialRewardsUI>.Instance.RewardUser(reward);
            OnRewarded();
        }

        public void Initialize()
        {
            if (TEST_SOCIAL_REWARDS) {
                Debug.LogError("--- TESTING WelrinorSocialRewarder -- ");
            }
            // Removing before adding keeps one OnFbLogin handler when Initialize is called more
            // than once.
            FacebookManager.OnLogin -= OnFbLogin;
            FacebookManager.OnLogin += OnFbLogin;
            // Registers each reward's cooldown: the first is ready after 24 hours.
            StudioSingleton<StudioEventManager>.Instance.RegisterEventHours(FbLoginKey, 24, FbLoginHours);
            StudioSingleton<StudioEventManager>.Instance.RegisterEventHours(FbInviteKey, 24, FbInviteHours);
            StudioSingleton<StudioEventManager>.Instance.RegisterEventHours(FbPostKey, 24, FbPostHours);
            StudioSingleton<StudioEventManager>.Instance.RegisterEventHours(TwitterPostKey, 24, TwitterPostHours);
        }

        public bool CanShowRewards()
        {
            // Example: a player at level 45 who has spent 10 dollars passes; a player at level 39,
            // or one who has spent 25 or more, does not.
            return TEST_SOCIAL_REWARDS || (StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 40 && StudioSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() < 25);
        }

        public bool IsRewardsAvailable()
        {
            if (CanShowRewards()) {
                // FB login is not part of this check, so an available login reward alone does not
                // make this return true.
                return CanRewardPostToFb() || CanRewardInvite() || CanRewardPostToTwitter() || CanShowVideo() ;
            }

            return false;
        }

        public bool IsAvailable(RewardAction action)
        {
            // Unknown actions report as unavailable, which matches Act ignoring them.
            switch (action) {
            case RewardAction.FB_LOGIN:
                return CanRewardFbLogin();
            case RewardAction.FB_INVITE:
                return CanRewardInvite();
            case RewardAction.FB_POST:
                return CanRewardPostToFb();
            case RewardAction.TWITTER_POST:
                return CanRewardPostToTwitter();
            case RewardAction.WATCH_VIDEO:
                return CanShowVideo();
            default:
                return false;
            }
        }

        public void Act(RewardAction action, Reward reward)
        {
            switch (action) {
            case RewardAction.FB_LOGIN:
                FbLogin(reward);
                break;
            case RewardAction.FB_INVITE:
                FbInvite(reward);
                break;
            case RewardAction.FB_POST:
                PostToFb(reward);
                break;
            case RewardAction.TWITTER_POST:
                PostToTwitter(reward);
                break;
            case RewardAction.WATCH_VIDEO:
                ShowVideo(reward);
                break;
            }
        }

        public bool CanRewardPostToTwitter()
        {
            // Twitter needs level 40 or more.
            if (!TEST_SOCIAL_REWARDS && StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked < UnlockManager.SOCIAL_REWARD_LEVEL) {
                return false;
            }
            // Beyond the level gate, SPTwitter must be initialised and the Twitter cooldown key
            // must be ready.
            return Singleton<SPTwitter>.Instance.IsInited && StudioSingleton<StudioEventManager>.Instance.IsReady(TwitterPostKey);
        }

        public void PostToTwitter(Reward reward)
        {
            if (!CanRewardPostToTwitter()) {
                return;
            }

            twitterReward = reward;
            // Removing before adding keeps the completion handler from running twice for one post.
            Singleton<SPTwitter>.Instance.OnPostingCompleteAction -= TwitterPostCompleted;
            Singleton<SPTwitter>.Instance.OnPostingCompleteAction += TwitterPostCompleted;
            Singleton<SPTwitter>.Instance.PostWithAuthCheck(Communicator.GetSharingText());

        }

        void TwitterPostCompleted(TWResult res)
        {
            // Unity's overloaded equality makes this true once the component is destroyed, so
            // callbacks that arrive after teardown do nothing.
            if (this == null) {
                return;
            }
            Debug.Log("TwitterPostCompleted: " + res.IsSucceeded + " , " + res.data);
            if (res.IsSucceeded) {
                // Readiness is checked again at callback time because the key may have been reset
                // since the request; only one success per cooldown pays out.
                if (StudioSingleton<StudioEventManager>.Instance.IsReady(TwitterPostKey)) {
                    StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(TwitterPostKey, TwitterPostHours);
                    RewardUser(twitterReward);
                }
            } else {
                StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_SOCIAL_REWARD_FB_POST_ERROR), 4.0f);
            }
        }

        public bool CanShowVideo()
        {
            // Premium users never get the video reward, even when a video is loaded.
            if (StudioSingleton<AdvManager>.Instance.IsPremiumUser()) {
                return false;
            }
            return StudioSingleton<AdvManager>.Instance.HasRewardedVideo();
        }

        public void ShowVideo(Reward reward)
        {
            if (!CanShowVideo()) {
                return;
            }

            // The reward is granted only from the completion callback. Video has no cooldown key
            // here, so its availability depends solely on AdvManager.
            StudioSingleton<AdvManager>.Instance.ShowRewardedVideo(() => {
                RewardUser(reward);
            });
        }

        void OnFbLogin()
        {
            // Runs on every Facebook login. It pays only when friends permission is now granted
            // and the login key is ready, and it resets the key before handing over the reward.
            if (StudioSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions && StudioSingleton<StudioEventManager>.Instance.IsReady(FbLoginKey)) {
                StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(FbLoginKey, FbLoginHours);
                RewardUser(pendingFbLoginReward);
            }
        }

        public bool CanRewardFbLogin()
        {
            // Offered only while friends permission is missing; once a login grants it, this turns
            // false.
            return !StudioSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions && StudioSingleton<StudioEventManager>.Instance.IsReady(FbLoginKey);
        }

        public void FbLogin(Reward reward)
        {
            if (!CanRewardFbLogin()) {
                return;
            }
            pendingFbLoginReward = reward;
            StudioSingleton<FacebookManager>.Instance.Login();
        }

        public bool CanRewardInvite()
        {
            if (!TEST_SOCIAL_REWARDS && StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked < UnlockManager.FB_INVITE_LEVEL) {
                return false;
            }

            var fb = StudioSingleton<FacebookManager>.Instance.IsValidLogin;
            var reward = StudioSingleton<StudioEventManager>.Instance.IsReady(FbInviteKey);
            // LastInvitedHoursGap, called with 48, is a separate gate from FbAppRequestManager on
            // top of the invite cooldown key.
            var fbGap = StudioSingleton<FbAppRequestManager>.Instance.LastInvitedHoursGap(48);
            // More than 10 invitable friends are needed: 11 qualifies and 10 does not. A null
            // array counts as none.
            var friends = GetInvitableFriends();

            return fb
            && reward
            && fbGap
            && friends != null && friends.Length > 10;
        }

        string[] GetInvitableFriends()
        {
            return StudioSingleton<FbAppRequestManager>.Instance.ToFbArray(false);
        }

        public void FbInvite(Reward reward)
        {
            if (!CanRewardInvite()) {
                return;
            }

            // The reward is decided in InviteAll's success callback, not when the invite starts.
            StudioSingleton<FbAppRequestManager>.Instance.InviteAll((success) => {

                if (this == null) {
                    return;
                }

                if (success) {
                    if (StudioSingleton<StudioEventManager>.Instance.IsReady(FbInviteKey)) {
                        StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(FbInviteKey, FbInviteHours);
                        RewardUser(reward);
                    }
                } else {
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_SOCIAL_REWARD_FB_INVITE_ERROR), 4.0f);
                }
            });
        }

        public bool CanRewardPostToFb()
        {
            // Gated by AppConfig.TEST rather than TEST_SOCIAL_REWARDS; the level threshold is 40.
            if (!AppConfig.TEST && StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked < UnlockManager.SOCIAL_REWARD_LEVEL) {
                return false;
            }

            return StudioSingleton<FacebookManager>.Instance.IsValidLogin
            && StudioSingleton<StudioEventManager>.Instance.IsReady(FbPostKey);
        }

        public void PostToFb(Reward reward)
        {
            if (!CanRewardPostToFb()) {
                return;
            }

            StudioSingleton<FbAppRequestManager>.Instance.ShareMe((success) => {

                if (this == null) {
                    return;
                }

                if (success) {
                    if (StudioSingleton<StudioEventManager>.Instance.IsReady(FbPostKey)) {
                        StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(FbPostKey, FbPostHours);
                        RewardUser(reward);
                    }
                } else {
                    StudioSingletonSafe<StudioToast>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_SOCIAL_REWARD_FB_POST_ERROR), 4.0f);
                }
            });
        }

        public void SetCoinReward()
        {
            // Builds a new dictionary on each call, so every call rolls all amounts again.
            coinRewards = new Dictionary<RewardAction, int>();

            // Every RewardAction value gets an entry, so after this runs, GetTotalRewardValue can
            // index any action.
            foreach (RewardAction action in System.Enum.GetValues(typeof(RewardAction))) {
                coinRewards.Add(action, GetGemRewards(action));
            }
        }

        public int GetCoinReward(RewardAction action)
        {
            if (coinRewards.ContainsKey(action)) {
                return coinRewards[action];
            }

            return 0;
        }

        public int GetTotalRewardValue()
        {
            int toReturn = 0;

            foreach (RewardAction action in Enum.GetValues(typeof(RewardAction))) {
                // Adds only actions that are available now and have a positive amount. Example:
                // FB_POST at 5 and WATCH_VIDEO at 10, with only the video available, gives 10.
                if (IsAvailable(action) && coinRewards[action] > 0) {
                    toReturn += coinRewards[action];
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Picks one random value from the AppConfig list for the action. FB_POST and TWITTER_POST
        /// share a list, and any other action gets 0.
        /// </summary>
        int GetGemRewards(RewardAction action)
        {
            switch (action) {
            case RewardAction.FB_LOGIN:
                return StudioRandom.pickRandom<int>(AppConfig.GoldGiftFbLogin);
            case RewardAction.FB_INVITE:
                return StudioRandom.pickRandom<int>(AppConfig.GoldGiftFbInvite);
            case RewardAction.FB_POST:
            case RewardAction.TWITTER_POST:
                return StudioRandom.pickRandom<int>(AppConfig.GoldGiftFbTwitterPost);
            case RewardAction.WATCH_VIDEO:
                return StudioRandom.pickRandom<int>(AppConfig.GoldGiftRewardedVideo);
            default:
                return 0;
            }
        }
    }
}
