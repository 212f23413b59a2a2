/*
 * A map button that invites friends to the game. When showOnlyIfFbConnected is set, it stays
 * visible only while Facebook is logged in, and it checks this on enable and on each Facebook
 * login event. A click logs two analytics hits. If ShowEnableInternet returns true, nothing more
 * happens. Otherwise, on Android with LoginManager enabled, clicks alternate between a Facebook
 * invite and a Google app invite, with lastFbClick as the toggle. The Facebook path first requests
 * friends permission, and on the next click without that permission it falls back to a plain media
 * share.
 */
using UnityEngine;
using SA.Common.Pattern;
using GA.Social.SA_Scripts;
using Studio;

public class AddFbFriendButton : CancelAutoPlayButton
{
    /// <summary>
    /// Both Facebook methods set this and the Google invite clears it, so where Google invites are
    /// allowed, clicks go Facebook, Google, Facebook and so on.
    /// </summary>
    private bool lastFbClick = false;
    /// <summary>
    /// Flips on each Facebook invite that lacks friends permission: the first click requests the
    /// permission, the second shares instead, and the third requests it again.
    /// </summary>
    private bool askedForFbConnect = false;
    public bool showOnlyIfFbConnected = true;

    void Awake()
    {
        base.Awake();

        // Removing before adding keeps a single subscription if this runs again.
        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;
    }

    void OnEnable()
    {
        base.OnEnable();
        Check();
    }

    void OnDestroy()
    {
        FacebookManager.OnLogin -= Check;
    }

    void Check()
    {
        // Deactivating here also stops OnEnable from running, but the OnLogin subscription made in
        // Awake stays until OnDestroy, so a later login can show the button again.
        gameObject.SetActive(!showOnlyIfFbConnected || StudioSingleton<FacebookManager>.Instance.IsLoggedIn);
    }

    protected override void OnClick()
    {
        base.OnClick();

        StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapAddFriend");
        StudioFirebaseAnalytics.SendButtonHit("AddFriend", "MapButton");

        if (!StudioSingleton<BuyDialog>.Instance.ShowEnableInternet()) {
            // A Google invite needs a Facebook click first, so the first click on any platform
            // goes to Facebook.
            if (StudioSingleton<LoginManager>.Instance.IsEnabled && Application.platform == RuntimePlatform.Android && lastFbClick) {
                SendGoogleInvitation();
            } else {
                FacebookInvite();
            }
        }
    }

    void FacebookInvite()
    {
        lastFbClick = true;

        if (!StudioSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions) {
            if (askedForFbConnect) {
                askedForFbConnect = false;
                StudioSocialShareUtility.ShareMedia("Bubble Ice Pop", Communicator.GetSharingText());
            } else {
                askedForFbConnect = true;
                StudioSingleton<FacebookManager>.Instance.LoginWithFriendsPermission();
            }
        } else {
            StudioSingleton<FbAppRequestManager>.Instance.InviteAll();
        }
    }

    void FacebookShare()
    {
        lastFbClick = true;

        if (!StudioSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions) {
            StudioSingleton<FacebookManager>.Instance.LoginWithFriendsPermission();
        } else {
            StudioSingleton<FbAppRequestManager>.Instance.ShareMe();
        }
    }

    void SendGoogleInvitation()
    {
        lastFbClick = false;

        GP_AppInviteBuilder builder = new GP_AppInviteBuilder("Bubble Ice Pop");
        builder.SetMessage(TextStrings.Get(Google2u.Localization.rowIds.ID_FB_INVITE_DIALOG));
        builder.SetDeepLink("http://games.example");

        Singleton<GP_AppInvitesController>.Instance.StartInvitationDialog(builder);
    }
}
