using System;
using System.Collections.Generic;
using Facebook.Unity;
using SA.Common.Pattern;
using Studio;

/// <summary>
/// Signs the player in to Facebook and tells the game when a sign-in is complete (OnLogin). The
/// friends list needs the friends permission, which only LoginWithFriendsPermission asks for.
/// </summary>
public class FacebookManager : StudioSingleton<FacebookManager>
{
    const string FRIENDS_PERMISSION = "user_friends";
    const int FRIENDS_LIMIT = 500;
    static readonly string[] BASIC_PERMISSIONS = { "public_profile", "email" };

    public static event Action OnLogin = delegate { };

    public void Initialize()
    {
        SPFacebook.OnUserDataRequestCompleteAction -= UserDataLoaded;
        SPFacebook.OnUserDataRequestCompleteAction += UserDataLoaded;
    }

    public bool IsLoggedIn
    {
        get { return Singleton<SPFacebook>.HasInstance && Singleton<SPFacebook>.Instance.IsLoggedIn; }
    }

    public bool IsValidLogin
    {
        get { return IsLoggedIn && !string.IsNullOrEmpty(UserId); }
    }

    public string UserId
    {
        get { return IsLoggedIn ? Singleton<SPFacebook>.Instance.UserId : null; }
    }

    public bool HasGrantedFriendsPermissions
    {
        get
        {
            return IsLoggedIn && AccessToken.CurrentAccessToken != null
                && new List<string>(AccessToken.CurrentAccessToken.Permissions).Contains(FRIENDS_PERMISSION);
        }
    }

    public void Login()
    {
        Initialize();
        Singleton<SPFacebook>.Instance.Login(BASIC_PERMISSIONS);
    }

    public void LoginWithFriendsPermission()
    {
        Initialize();
        var permissions = new List<string>(BASIC_PERMISSIONS);
        permissions.Add(FRIENDS_PERMISSION);
        Singleton<SPFacebook>.Instance.Login(permissions.ToArray());
    }

    void UserDataLoaded(FB_Result result)
    {
        if (!result.IsSucceeded || !IsLoggedIn)
        {
            return;
        }
        StudioLog.Info("Facebook login: " + UserId);
        StudioSingleton<StudioLoginReporter>.Instance.ReportFbLogin();
        StudioSingleton<GameServiceManager>.Instance.ReportFacebook();
        if (HasGrantedFriendsPermissions)
        {
            Singleton<SPFacebook>.Instance.LoadFrendsInfo(FRIENDS_LIMIT);
            StudioSingleton<StudioSPFacebook>.Instance.LoadInvitableFriends(FRIENDS_LIMIT, new List<string>());
        }
        OnLogin();
    }
}
