/*
 * Loads Facebook data for the logged-in user through StudioFbAPI. Invitable friends, filtered by a
 * limit and a list of excluded ids, go into a dictionary keyed by id. Cross-app business ids are
 * mapped to game ids and go into FbCrossIdList. Each load ends by raising its static event,
 * including on failure and when not logged in, so listeners can rely on the event alone.
 * Permissions are copied from the current access token and back CanPost and HasFriendsPermission.
 * Profile picture URLs use the Graph picture endpoint for the user and loaded friends, and
 * otherwise the URL in the user data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GA.Social.SA_Scripts;
using GA.Social;
using SA.Common.Presentation;
using SA.Common.Pattern;
using GA.Social.Internal;
using ANMiniJSON;
using Studio;
using Facebook.Unity;

/// <summary>
/// Pairs a game id with the Facebook id that the user has in that game's app.
/// </summary>
[Serializable]
public class FbCrossId
{
    public string GameId { set; get; }
    public string FbId { set; get; }

    public FbCrossId()
    {
        
    }

    public FbCrossId(string gameId, string fbId)
    {
        FbId = fbId;
        GameId = gameId;
    }
}

public class FbApp
{
    public FbApp()
    {
    }

    #region Properties

    public string Name { get; set; }

    public string Namespace { get; set; }

    public string Id { get; set; }

    #endregion
    
}

public class FbCrossUser
{
    public FbCrossUser()
    {
    }

    public string Id { get; set; }
    public FbApp App { get; set; }
}

/// <summary>
/// The shape StudioJsonConvert fills from the ids_for_business reply; each entry carries an
/// app-scoped id and its app.
/// </summary>
public class FbBusinessResponse
{
    #region Properties

    public List<FbCrossUser> data { get; set; } //Represents the (paginated array) data returned back from the API

    #endregion
}

/// <summary>
/// LOADS INVITABLE FRIENDS WITH "EXCLUDED IDS" AND THE CROSS-APP BUSINESS IDS OF THE LOGGED IN USER.
/// </summary>
public class StudioSPFacebook : StudioSingleton<StudioSPFacebook>
{
    public List<string> permissions = new List<string>();
    /// <summary>
    /// Replaced with a new dictionary, not cleared, on each successful load.
    /// </summary>
    private Dictionary<string, FB_UserInfo> _studioInvitableFriends = new Dictionary<string, FB_UserInfo>();
    /// <summary>
    /// Cache for StudioInvitableFriendsList. A new load sets it to null, so the getter rebuilds it
    /// from the dictionary on next access.
    /// </summary>
    private List<FB_UserInfo> _studioInvitableFriendsList = new List<FB_UserInfo>();
    public List<FbCrossId> FbCrossIdList = new List<FbCrossId>();
    public const int INVI_FRIEND_SHOWN = 10;

		
    /// <summary>
    /// Empty delegates so that the loaders can raise them without a null check.
    /// </summary>
    public static System.Action OnInvitableFriendsLoaded = () => {};
    public static System.Action OnCrossIdsLoaded = () => {};

    public bool CanPost {
        get {
            return Singleton<SPFacebook>.Instance.IsLoggedIn && permissions.Contains("publish_actions");
        }
    }

    public bool HasFriendsPermission {
        get {
            return Singleton<SPFacebook>.Instance.IsLoggedIn && permissions.Contains("user_friends");
        }
    }

    public Dictionary<string, FB_UserInfo> StudioInvitableFriends { get { return _studioInvitableFriends; } }
    public List<FB_UserInfo> StudioInvitableFriendsList {
        get {
            if (_studioInvitableFriendsList == null) {
                _studioInvitableFriendsList = new List<FB_UserInfo>(StudioInvitableFriends.Values);
            }
            return _studioInvitableFriendsList;
        }
    }
	
    public void Initialize()
    {
    }


    public void LoadInvitableFriends(int limit, List<string> excludedIds)
    {
        if (Singleton<SPFacebook>.Instance.IsLoggedIn) {
            // Example: limit 20 with excluded ids a and b yields
            // ...?limit=20&fields=...&exclude_ids=['a','b'].
            string url = "/" + StudioSingleton<FacebookManager>.Instance.UserId + "/invitable_friends?limit=" + limit + "&fields=id,name,picture.width(128).height(128)" + "&exclude_ids=['" + string.Join("','", excludedIds.ToArray()) + "']";
                
            StudioFbAPI.API(url, HttpMethod.Get, InvitableFriendsDataCallBack);
        } else {
            OnInvitableFriendsLoaded();
        }
    }

    public void LoadCrossFbIds()
    {
        if (Singleton<SPFacebook>.Instance.IsLoggedIn) {
            StudioFbAPI.API("/" + StudioSingleton<FacebookManager>.Instance.UserId + "/ids_for_business", HttpMethod.Get, CrossFbIdCallback);
        } else {
            OnCrossIdsLoaded();
        }
    }

    public void LoadPermissions()
    {
        // Cleared first, so when there is no token, both permission properties report false.
        permissions.Clear();
        if (AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions != null) {
            permissions.AddRange(AccessToken.CurrentAccessToken.Permissions);
        }
    }

    private void CrossFbIdCallback(StudioFbResult result)
    {
        StudioLog.Info("----CrossFbIdCallback::: " + result.Data);

        if (result.IsSuccess) {
            // Cleared only on success, so a failed request keeps the previous list.
            FbCrossIdList.Clear();
            FbBusinessResponse response = StudioJsonConvert.Deserialize<FbBusinessResponse>(result.Data);
            if (response != null && response.data != null) {
                foreach (FbCrossUser c in response.data) {
                    // Entries whose app maps to no game id are dropped.
                    string gameId = Communicator.GetStudiosGameIdFromFbGameId(c.App.Id);
                    if (!string.IsNullOrEmpty(gameId)) {
                        // SETTING TO CROSS-LIST
                        FbCrossIdList.Add(new FbCrossId(gameId, c.Id));
                    }
                }
            }
        }
        OnCrossIdsLoaded();
    }

    private void InvitableFriendsDataCallBack(StudioFbResult result)
    {
        StudioLog.Info("----InvitableFriendsDataCallBack::: " + result.Data);
        
        if (result.IsSuccess) {
            try {
                // Rebuilt from scratch on each success. A malformed entry or a duplicate id
                // throws, which ends the loop, keeps the friends added up to that point, and is
                // only logged.
                _studioInvitableFriends = new Dictionary<string, FB_UserInfo>();
                _studioInvitableFriendsList = null;
                
                IDictionary dataAsDict = Json.Deserialize(result.Data) as IDictionary;
                IList dataArray = dataAsDict["data"] as IList;
                
                for (int i = 0; i < dataArray.Count; i++) {
                    FB_UserInfo user = new FB_UserInfo(dataArray[i] as IDictionary);
                    _studioInvitableFriends.Add(user.Id, user);
                }
            } catch (Exception ex) {
                Debug.LogWarning("[ParseInvitableFriendsData]: Error" + ex.Message);
            }
        }

        // Raised whether parsing succeeded, failed, or was skipped.
        OnInvitableFriendsLoaded();
    }

    /// <summary>
    /// The photo frame is worn by the signed-in player: true for their own Facebook id.
    /// </summary>
    public bool GetActiveFrame(string fbId)
    {
        return Singleton<SPFacebook>.Instance.IsLoggedIn && fbId == Singleton<SPFacebook>.Instance.UserId;
    }

    public string GetProfilePicUrl(FB_UserInfo user)
    {
        if (Singleton<SPFacebook>.HasInstance) {
            // The Graph URL is built only for the logged-in user or an id found in SPFacebook's
            // friends. Other users get the URL from their data, or an empty string if there is
            // none.
            if ((!string.IsNullOrEmpty(Singleton<SPFacebook>.Instance.UserId) && Singleton<SPFacebook>.Instance.UserId.Equals(user.Id))
                || (Singleton<SPFacebook>.Instance.friends != null && Singleton<SPFacebook>.Instance.friends.ContainsKey(user.Id))) {
                return "https://graph.facebook.com/" + user.Id + "/picture?width=128&height=128";
            }
        }

        if (!string.IsNullOrEmpty(user.PictureUrl)) {
            return user.PictureUrl;
        }

        return string.Empty;
    }
		
    public void LoadFbUserPhoto(FB_UserInfo user, Action<Texture2D> downloaded, bool memory = true)
    {
        StudioSingleton<DownloadImage>.Instance.Download(GetProfilePicUrl(user), downloaded, memory);
    }
}
