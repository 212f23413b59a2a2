/*
 * Keeps the links between the player's social accounts (Facebook and the native game service) and
 * user ids, and feeds friend ids to the score loader. SocialIdMap, keyed by prefixed social id, is
 * the source of truth and is stored in obscured prefs; every change rebuilds UserIdMap and
 * FriendIds from it and saves it. Initialize must run first: it restores the saved map, subscribes
 * to login and friends-loaded events, and pulls whatever friend data is already present.
 * GetSocialMapsToUpload builds the player's own maps and merges them into the local map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Facebook.Unity;

using UnityEngine;

using SA.Common.Pattern;

namespace Studio.Studios
{
    public class StudiosSocialMapManager: MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Keyed by prefixed social id such as Facebook.123; one user id can appear under several
        /// keys.
        /// </summary>
        private Dictionary<string, StudiosSocialMap> SocialIdMap                                = new Dictionary<string, StudiosSocialMap>();
        /// <summary>
        /// Built from SocialIdMap by SocialIdMapUpdated, which replaces the dictionary rather than
        /// clearing it; it holds one map per user id.
        /// </summary>
        public Dictionary<string, StudiosSocialMap> UserIdMap                                   = new Dictionary<string, StudiosSocialMap>();
        /// <summary>
        /// Holds every user id found in SocialIdMap, including the player's own.
        /// </summary>
        public HashSet<string> FriendIds                                                        = new HashSet<string>();

        private const string PP_KEY                                                             = "SocialIdMapKey";

        /// <summary>
        /// The prefixes keep ids from different networks apart within one dictionary; ids from the
        /// native game service use GOOGLE_PREFIX.
        /// </summary>
        public const string FACEBOOK_PREFIX                                                     = "Facebook.";
        private const string TWITTER_PREFIX                                                     = "Twitter.";
        public const string GOOGLE_PREFIX                                                       = "Google.";
        public const string GAME_CENTER_PREFIX                                                  = "GameCenter.";
        private const string EDITOR_PREFIX                                                      = "Editor.";

        #endregion Variables

        #region Initialize

        public void Initialize()
        {
            ReadLocal();

            // register to all social events
            UM_GameServiceManager.OnPlayerConnected      -= SubmitSocialMap;
            // Removing each handler before adding it keeps a repeated Initialize from subscribing
            // it twice.
            UM_GameServiceManager.OnPlayerConnected      += SubmitSocialMap;

            UM_GameServiceManager.ActionFriendsListLoaded-= NativeFriendsLoaded;
            UM_GameServiceManager.ActionFriendsListLoaded+= NativeFriendsLoaded;

            SPFacebook.OnUserDataRequestCompleteAction   -= OnFBLogin;
            SPFacebook.OnUserDataRequestCompleteAction   += OnFBLogin;

            SPFacebook.OnFriendsDataRequestCompleteAction-= OnFbFriendsLoaded;
            SPFacebook.OnFriendsDataRequestCompleteAction += OnFbFriendsLoaded;

            StudioSPFacebook.OnCrossIdsLoaded             -= OnCrossIdsLoaded;
            StudioSPFacebook.OnCrossIdsLoaded             += OnCrossIdsLoaded;

            // Catches friend data that arrived before these subscriptions existed.
            Refresh();
        }

        /// <summary>
        /// Each handler ignores its argument and returns quietly when its data is missing or
        /// SELDAVEX is not connected.
        /// </summary>
        public void Refresh()
        {
            // try to get any data from the social managers
            NativeFriendsLoaded(null);
            OnFbFriendsLoaded(null);
            OnCrossIdsLoaded();
        }

        private void OnFBLogin(FB_Result unused)
        {
            SubmitSocialMap();
        }

        private int? tweenId;

        /// <summary>
        /// Debounces: each call cancels the pending call and restarts a 10-second wait, so a burst
        /// of logins leads to one ScoreSaver.Refresh, 10 seconds after the last login.
        /// </summary>
        private void SubmitSocialMap()
        {
            if (tweenId.HasValue)
            {
                LeanTween.cancel(tweenId.Value);
            }
            tweenId = LeanTween.delayedCall(10, () =>
            {
                StudioSingleton<SELDAVEX>.Instance.ScoreSaver.Refresh();
            }).id;
        }

        private void NativeFriendsLoaded(UM_Result unused)
        {
            // Runs only with a non-empty native friends list and a connected SELDAVEX; the ids are
            // prefixed so they match SocialIdMap keys.
            if (Singleton<UM_GameServiceManager>.HasInstance && Singleton<UM_GameServiceManager>.Instance.FriendsList != null && Singleton<UM_GameServiceManager>.Instance.FriendsList.Count > 0 && StudioSingleton<SELDAVEX>.Instance.IsConnected)
            {
                List<string> nativeIds                  = new List<string>();

                foreach(string _id in Singleton<UM_GameServiceManager>.Instance.FriendsList)
                {
                    nativeIds.Add(GetNativeSocialId(_id));
                }

                StudioSingleton<SELDAVEX>.Instance.ScoreLoader.LoadSocialIds(nativeIds);
            }
        }
        private void OnFbFriendsLoaded(FB_Result unused)
        {
            if (Singleton<SPFacebook>.HasInstance && Singleton<SPFacebook>.Instance.friendsIds != null && Singleton<SPFacebook>.Instance.friendsIds.Count > 0 && StudioSingleton<SELDAVEX>.Instance.IsConnected)
            {
                List<string> fbIds                      = new List<string>();

                foreach(string _id in Singleton<SPFacebook>.Instance.friendsIds)
                {
                    fbIds.Add(GetFbSocialId(_id));
                }

                // The player's own Facebook id is added to the friend ids so it is requested too.
                fbIds.Add(GetFbSocialId(StudioSingleton<FacebookManager>.Instance.UserId));

                StudioSingleton<SELDAVEX>.Instance.ScoreLoader.LoadSocialIds(fbIds);
            }
        }

        private void OnCrossIdsLoaded()
        {
            if (StudioSingleton<StudioSPFacebook>.HasInstance && StudioSingleton<StudioSPFacebook>.Instance.FbCrossIdList != null && StudioSingleton<StudioSPFacebook>.Instance.FbCrossIdList.Count > 0 && StudioSingleton<SELDAVEX>.Instance.IsConnected)
            {
                List<SocialKey> crossIds         = new List<SocialKey>();
                foreach(FbCrossId _crossId in StudioSingleton<StudioSPFacebook>.Instance.FbCrossIdList)
                {
                    // no need to request for current game's socialId
                    if(_crossId.GameId != StudioSingleton<SELDAVEX>.Instance.GameId)
                    {
                        // Each key pairs the prefixed Facebook id with that other game's id; the
                        // false argument is passed to LoadCrossUserData unchanged.
                        crossIds.Add(new SocialKey(GetFbSocialId(_crossId.FbId),_crossId.GameId));
                    }
                }

                StudioSingleton<SELDAVEX>.Instance.ScoreLoader.LoadCrossUserData(crossIds, false);
            }
        }

        /// <summary>
        /// Facebook maps are recognized only by their social id prefix.
        /// </summary>
        private bool IsFbMap(StudiosSocialMap map)
        {
            return map.SocialId.StartsWith(FACEBOOK_PREFIX);
        }

        /// <summary>
        /// Rebuilds the derived views. When two maps share a user id, the first one kept stays
        /// unless a later one is a Facebook map, which always replaces it. Example: Google.A→u1 and
        /// Facebook.B→u1 end with UserIdMap[u1] = Facebook.B in either order, because the Google
        /// map is rejected when it comes second. The map is then saved.
        /// </summary>
        private void SocialIdMapUpdated()
        {
            FriendIds.Clear();
            UserIdMap = new Dictionary<string, StudiosSocialMap>();

            foreach (StudiosSocialMap map in SocialIdMap.Values)
            {
                FriendIds.Add(map.UserId);

                if (!UserIdMap.ContainsKey(map.UserId) || IsFbMap(map))
                {
                    UserIdMap[map.UserId] = map;
                }
                else
                {
                    StudioLog.Info("rejecting map: " +  map);
                }
            }

            StudioLog.Info(" SocialIdMapUpdated: MyFriends = " + FriendIds.ToStudioString());

            SaveLocal();
        }

        /// <summary>
        /// Merges the incoming maps by social id, newer entries replacing older ones, then rebuilds
        /// and saves. A null list changes nothing; an empty list still rebuilds and saves.
        /// </summary>
        public void SocialMapsLoaded(List<StudiosSocialMap> friends)
        {
            if (friends != null)
            {
                StudioLog.Info(" Friends from dalmelix: " + friends.ToStudioString());
                foreach (StudiosSocialMap socialMap in friends)
                {
                    SocialIdMap[socialMap.SocialId] = socialMap;
                }

                SocialIdMapUpdated();
            }
        }

        /// <summary>
        /// Gets the social maps to upload to the cloud
        /// </summary>
        public List<StudiosSocialMap> GetSocialMapsToUpload(bool forceUpload = false)
        {
            // Builds at most one map per attached account, the native game service first and
            // Facebook second, both linked to the current SELDAVEX user id. A map goes in only if
            // forced, new, or different from the stored one according to IsSame. The chosen maps
            // are merged locally at once, so a second call with no changes returns an empty list.
            List<StudiosSocialMap> friends                   = new List<StudiosSocialMap>();

            // no matter what DALMELIX identifies us by our userId which is clientId

            // if we have google data attached, lets update
            if (Singleton<UM_GameServiceManager>.HasInstance && Singleton<UM_GameServiceManager>.Instance.Player != null)
            {
                StudiosSocialMap nativeMap          = new StudiosSocialMap();

                // nativeId,
                nativeMap.SocialId                  = GetNativeSocialId(Singleton<UM_GameServiceManager>.Instance.Player.PlayerId);
                // userId,
                nativeMap.UserId                    = StudioSingleton<SELDAVEX>.Instance.UserId;

                // Optional fields are set only when non-empty and otherwise stay unset.
                if(!String.IsNullOrEmpty(Singleton<UM_GameServiceManager>.Instance.Player.Name))
                {
                    nativeMap.Name                  = Singleton<UM_GameServiceManager>.Instance.Player.Name;
                }

                // email,
                if (Singleton<GooglePlayManager>.HasInstance && !System.String.IsNullOrEmpty(Singleton<GooglePlayManager>.Instance.currentAccount))
                {
                    nativeMap.Email                 = Singleton<GooglePlayManager>.Instance.currentAccount;
                }

                // if we are either uploading a new map, or if our data has changed, we will add this to our request
                if (forceUpload || !SocialIdMap.ContainsKey(nativeMap.SocialId) || !SocialIdMap[nativeMap.SocialId].IsSame(nativeMap))
                {
                    friends.Add(nativeMap);
                }
            }

            // if we have facebook data attached, lets update
            if (Singleton<SPFacebook>.HasInstance && StudioSingleton<FacebookManager>.HasInstance && !string.IsNullOrEmpty(StudioSingleton<FacebookManager>.Instance.UserId) && Singleton<SPFacebook>.Instance.userInfo != null)
            {
                StudiosSocialMap fbMap              = new StudiosSocialMap();
                // fbId,
                fbMap.SocialId                      = GetFbSocialId(StudioSingleton<FacebookManager>.Instance.UserId);
                // userId,
                fbMap.UserId                        = StudioSingleton<SELDAVEX>.Instance.UserId;
                
                // name
                if(!string.IsNullOrEmpty(Singleton<SPFacebook>.Instance.userInfo.Name))
                {
                    fbMap.Name                      = Singleton<SPFacebook>.Instance.userInfo.Name;
                }

                // email,
                if (!string.IsNullOrEmpty(Singleton<SPFacebook>.Instance.userInfo.Email))
                {
                    fbMap.Email             = Singleton<SPFacebook>.Instance.userInfo.Email;
                }

                // The picture URL is derived from the Facebook user info by StudioSPFacebook; an
                // empty result leaves PhotoUrl unset.
                string _profilePicUrl     = StudioSingleton<StudioSPFacebook>.Instance.GetProfilePicUrl(Singleton<SPFacebook>.Instance.userInfo);

                if(!string.IsNullOrEmpty(_profilePicUrl))
                {
                    fbMap.PhotoUrl                  = _profilePicUrl;
                }

                // if we are either uploading a new map, or if our data has changed, we will add this to our request
                if (forceUpload || !SocialIdMap.ContainsKey(fbMap.SocialId) || !SocialIdMap[fbMap.SocialId].IsSame(fbMap))
                {
                    friends.Add(fbMap);
                }
            }

            // The returned maps are merged into SocialIdMap and saved before this method returns,
            // so they count as stored from now on.
            SocialMapsLoaded(friends);

            return friends;
        }

        #region Local Persistence

        private void ReadLocal()
        {
            // Falls back to an empty dictionary when nothing is stored, then rebuilds the derived
            // views, which also writes the map back.
            SocialIdMap = StudioJsonConvert.DeserializeObscuredPrefs<Dictionary<string, StudiosSocialMap>>(PP_KEY, new Dictionary<string, StudiosSocialMap>());
            SocialIdMapUpdated();
        }

        private void SaveLocal()
        {
            // Writes the whole dictionary under PP_KEY, overwriting the previous copy.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY, SocialIdMap.SerializeObject());
        }

        private void DeleteLocal()
        {
            // The rebuild that follows writes the now-empty map back under the same key.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(PP_KEY);
            SocialIdMap = new Dictionary<string, StudiosSocialMap>();
            SocialIdMapUpdated();
        }

        #endregion Local Persistence

        #endregion Initialize

        #region Prefixes

        /// <summary>
        /// Ids must be built with these helpers so they match the keys in SocialIdMap.
        /// </summary>
        public string GetFbSocialId(string id)
        {
            return FACEBOOK_PREFIX + id;
        }

        private string GetTwitterSocialId(string id)
        {
            return TWITTER_PREFIX + id;
        }

        private string GetNativeSocialId(string id)
        {
            return GOOGLE_PREFIX + id;
        }

        #endregion Prefixes

        #region Actions
        
        /// <summary>
        /// Returns the user id linked to a prefixed social id, or null when the id is unknown.
        /// </summary>
        private string GetUserId(string key)
        {
            if (SocialIdMap.ContainsKey(key))
            {
                return SocialIdMap[key].UserId;
            }
            return null;
        }

        #endregion Actions
    }
}
