// Stand-in for Stan's Assets' Twitter (SPTwitter): Init signs in the local player (StandInLocalPlayer)
// at once; posts are kept in Posts instead of being published.
using System;
using System.Collections.Generic;

public class TWResult
{
    public TWResult(bool succeeded, string data) { IsSucceeded = succeeded; this.data = data; }
    public bool IsSucceeded { get; private set; }
    public string data;
}

public class TwitterUserInfo
{
    public string id, screen_name, rawJSON;
}

public class SPTwitter : SA.Common.Pattern.Singleton<SPTwitter>
{
    public event Action<TWResult> OnAuthCompleteAction = delegate { };
    public event Action<TWResult> OnPostingCompleteAction = delegate { };
    public event Action<TWResult> OnUserDataRequestCompleteAction = delegate { };

    public readonly List<string> Posts = new List<string>();

    public bool IsInited { get; private set; }
    public bool IsAuthed { get; private set; }
    public TwitterUserInfo userInfo { get; private set; }

    public void Init(string consumerKey, string consumerSecret)
    {
        IsInited = true;
        IsAuthed = true;
        OnAuthCompleteAction(new TWResult(true, null));
    }

    public void LoadUserData()
    {
        userInfo = new TwitterUserInfo { id = StandInLocalPlayer.Id, screen_name = StandInLocalPlayer.Name, rawJSON = "{\"id\":\"" + StandInLocalPlayer.Id + "\"}" };
        OnUserDataRequestCompleteAction(new TWResult(true, userInfo.rawJSON));
    }

    public void PostWithAuthCheck(string status)
    {
        if (IsAuthed) Posts.Add(status);
        OnPostingCompleteAction(new TWResult(IsAuthed, status));
    }
}
