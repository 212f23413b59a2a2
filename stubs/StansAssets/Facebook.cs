// Stand-in for Stan's Assets' Facebook (SPFacebook, FB_*): Login signs in the local player
// (StandInLocalPlayer) with the permissions asked for and every one it granted before; the friends and
// the friends to invite are those of its settings; the app requests are the ones sent to this player
// through SPFacebook, handed over at login; a deleted request leaves the list when the service answers,
// a frame later; Logout signs out. The requests and granted permissions are kept on Facebook's side
// across restarts and installs (until StandIn.Engine.ForgetServices).
using System;
using System.Collections;
using System.Collections.Generic;

public class FB_Result
{
    public FB_Result(bool succeeded, string data) { IsSucceeded = succeeded; Data = data; Error = succeeded ? null : "Not logged in"; }
    public bool IsSucceeded { get; private set; }
    public string Data { get; private set; }
    public string Error { get; private set; }
    public bool Cancelled { get { return false; } }
}

public class FB_UserInfo
{
    public FB_UserInfo(IDictionary data)
    {
        Id = data.Contains("id") ? Convert.ToString(data["id"]) : null;
        Name = data.Contains("name") ? Convert.ToString(data["name"]) : null;
        Email = data.Contains("email") ? Convert.ToString(data["email"]) : null;
        AgeRange = data.Contains("age_range") ? Convert.ToString(data["age_range"]) : null;
        var picture = data.Contains("picture") ? data["picture"] as IDictionary : null;
        var pictureData = picture != null && picture.Contains("data") ? picture["data"] as IDictionary : null;
        PictureUrl = pictureData != null && pictureData.Contains("url") ? Convert.ToString(pictureData["url"]) : null;
    }

    public string Id { get; private set; }
    public string Name { get; private set; }
    public string Email { get; private set; }
    public string AgeRange { get; private set; }
    public string PictureUrl { get; private set; }
}

public enum FB_RequestActionType { Send, SEND, ACCEPT }

public enum FB_AppRequestState { NOT_RESPONDED, RESPONDED }

public class FB_Object
{
    public string Id;
}

public class FB_AppRequest
{
    public string Id, FromId, FromName;
    public DateTime CreatedTime;
    public FB_RequestActionType ActionType;
    public FB_AppRequestState State = FB_AppRequestState.NOT_RESPONDED;
    public FB_Object Object = new FB_Object();

    public void Delete()
    {
        State = FB_AppRequestState.RESPONDED;
        if (SPFacebook.HasInstance) UnityEngine.Runtime.Schedule(0f, () => SPFacebook.Instance.AppRequests.Remove(this));
    }
}

public class SPFacebook : SA.Common.Pattern.Singleton<SPFacebook>
{
    public static event Action<FB_Result> OnUserDataRequestCompleteAction = delegate { };
    public static event Action<FB_Result> OnFriendsDataRequestCompleteAction = delegate { };
    public static event Action<FB_Result> OnAppRequestsLoaded = delegate { };
    public static event Action OnLogOut = delegate { };

    static SPFacebook()
    {
        StandIn.Engine.Resetting += () =>
        {
            OnUserDataRequestCompleteAction = delegate { }; OnFriendsDataRequestCompleteAction = delegate { };
            OnAppRequestsLoaded = delegate { }; OnLogOut = delegate { };
        };
        StandIn.Engine.Forgetting += () => { delivered.Clear(); granted.Clear(); };
    }

    public bool IsLoggedIn { get; private set; }
    public string UserId { get; private set; }
    public FB_UserInfo userInfo { get; private set; }
    public List<string> GrantedPermissions { get; private set; } = new List<string>();
    public Dictionary<string, FB_UserInfo> friends = new Dictionary<string, FB_UserInfo>();
    public List<string> friendsIds = new List<string>();
    public List<FB_AppRequest> AppRequests = new List<FB_AppRequest>();

    public void Login(params string[] permissions)
    {
        IsLoggedIn = true;
        UserId = StandInLocalPlayer.Id;
        List<string> kept;
        if (!granted.TryGetValue(UserId, out kept)) granted[UserId] = kept = new List<string>();
        foreach (string permission in permissions) if (!kept.Contains(permission)) kept.Add(permission);
        GrantedPermissions = new List<string>(kept);
        Facebook.Unity.AccessToken.CurrentAccessToken = new Facebook.Unity.AccessToken("fb-token-" + UserId, UserId, GrantedPermissions);
        AppRequests = delivered.FindAll(r => r.Key == UserId && r.Value.State == FB_AppRequestState.NOT_RESPONDED).ConvertAll(r => r.Value);
        LoadUserData();
    }

    public void LoadUserData()
    {
        if (IsLoggedIn) userInfo = User(StandInLocalPlayer.Id, StandInLocalPlayer.Name);
        OnUserDataRequestCompleteAction(new FB_Result(IsLoggedIn, IsLoggedIn ? userInfo.Name : null));
    }

    /// <summary>The friends who play, with the friends permission granted.</summary>
    public void LoadFrendsInfo(int limit)
    {
        friends.Clear();
        friendsIds.Clear();
        if (IsLoggedIn && GrantedPermissions.Contains("user_friends"))
            foreach (KeyValuePair<string, string> f in StandInLocalPlayer.Friends)
            {
                friends[f.Key] = User(f.Key, f.Value);
                friendsIds.Add(f.Key);
            }
        OnFriendsDataRequestCompleteAction(new FB_Result(IsLoggedIn, null));
    }

    public FB_UserInfo GetFriendById(string id)
    {
        FB_UserInfo friend;
        return friends.TryGetValue(id, out friend) ? friend : null;
    }

    /// <summary>The requests sent, each with the player it went to.</summary>
    static readonly List<KeyValuePair<string, FB_AppRequest>> delivered = new List<KeyValuePair<string, FB_AppRequest>>();

    /// <summary>The permissions each player granted the app.</summary>
    static readonly Dictionary<string, List<string>> granted = new Dictionary<string, List<string>>();

    /// <summary>Feed posts this player shared, kept instead of being published.</summary>
    public readonly List<string> Posts = new List<string>();

    public void SendAppRequest(string message, string[] to, string objectId, FB_RequestActionType action, Action<FB_Result> callback)
    {
        if (IsLoggedIn)
            foreach (string id in to)
            {
                var request = new FB_AppRequest { Id = Guid.NewGuid().ToString("N"), FromId = UserId, FromName = userInfo.Name, CreatedTime = DateTime.UtcNow, ActionType = action };
                request.Object.Id = objectId;
                delivered.Add(new KeyValuePair<string, FB_AppRequest>(id, request));
                if (id == UserId) AppRequests.Add(request);
            }
        callback(new FB_Result(IsLoggedIn, message));
    }

    public void FeedShare(string text, Action<FB_Result> callback)
    {
        if (IsLoggedIn) Posts.Add(text);
        callback(new FB_Result(IsLoggedIn, text));
    }

    /// <summary>
    /// The graph queries the game makes: the friends to invite (those of the setting) and the
    /// player's ids in the studio's apps (this app only).
    /// </summary>
    public void API(string query, Action<FB_Result> callback)
    {
        if (!IsLoggedIn) { callback(new FB_Result(false, null)); return; }
        if (query.Contains("/invitable_friends"))
        {
            var data = new List<object>();
            foreach (KeyValuePair<string, string> f in StandInLocalPlayer.InvitableFriends) data.Add(new Dictionary<string, string> { { "id", f.Key }, { "name", f.Value } });
            callback(new FB_Result(true, Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object> { { "data", data } })));
            return;
        }
        if (query.Contains("/ids_for_business"))
        {
            callback(new FB_Result(true, "{\"data\":[{\"id\":\"" + UserId + "\",\"app\":{\"id\":\"" + UnityEngine.Application.identifier + "\"}}]}"));
            return;
        }
        callback(new FB_Result(false, null));
    }

    public void Logout()
    {
        IsLoggedIn = false;
        UserId = null;
        userInfo = null;
        friends.Clear();
        friendsIds.Clear();
        Facebook.Unity.AccessToken.CurrentAccessToken = null;
        OnLogOut();
    }

    static FB_UserInfo User(string id, string name)
    {
        return new FB_UserInfo(new Dictionary<string, object> { { "id", id }, { "name", name } });
    }
}
