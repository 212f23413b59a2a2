/*
 * A settings button that shows and toggles the Facebook login. When logged in, it shows the
 * profile photo, frame and a disconnect label, and a click asks for confirmation before logging
 * out. When logged out, it clears the photo and shows a connect label, and a click starts login.
 * Check refreshes the view on enable and on login, logout and leaderboard refresh events, which
 * are subscribed only while enabled.
 */
using UnityEngine;
using Studio;
using UnityEngine.UI;
using SA.Common.Models;

public class FbSettingButton : StudioButtonInteractable
{
    public Image photo;
    public Image frame; // UserPhotoFrame
    public StudioText connectText;
    
    #region MONOBEHAVIOUR

    void OnEnable()
    {
        base.OnEnable();
        // Unsubscribing before subscribing keeps a single subscription per event across repeated
        // enables.
        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;
        SPFacebook.OnLogOut -= Check;
        SPFacebook.OnLogOut += Check;

        StudiosLBCanvas.DataRefreshed -= Check;
        StudiosLBCanvas.DataRefreshed += Check;

        Check();
    }

    void OnDisable()
    {
        base.OnDisable();
        FacebookManager.OnLogin -= Check;
        SPFacebook.OnLogOut -= Check;
        StudiosLBCanvas.DataRefreshed -= Check;
    }

    #endregion

    void Check()
    {
        if (FacebookManager.Instance.IsLoggedIn)
        {
            // The photo is replaced only when the downloaded texture is valid; otherwise the
            // previous sprite stays.
            if (DownloadImage.Instance.IsValidTex2D(StudiosLBCanvas.Instance.MyPhoto))
                photo.overrideSprite = StudioUILib.SpriteFromTexture2d(StudiosLBCanvas.Instance.MyPhoto);
            frame.gameObject.SetActive(true);
            connectText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_DISCONNECT));
        }
        else
        {
            photo.overrideSprite = null;
            frame.gameObject.SetActive(false);
            connectText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_CONNECT));
        }
    }

    void ShowDisconnectDialog()
    {
        StudioDialog.Instance.Show(
            TextStrings.Get(Google2u.Localization.rowIds.ID_FB_LOGOUT_WARNING),
            TextStrings.Get(Google2u.Localization.rowIds.ID_LOGOUT),
            new string[] { TextStrings.Get(Google2u.Localization.rowIds.ID_YES), TextStrings.Get(Google2u.Localization.rowIds.ID_NO) },
            true, SpriteLoader.Instance.others.warningIcon).Closed += ((string result) =>
            {
                // Compares the pressed button's text with the localized yes label, so both must
                // come from the same localization.
                if (result == TextStrings.Get(Google2u.Localization.rowIds.ID_YES))
                {
                    SPFacebook.Instance.Logout();
                }
            });
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (FacebookManager.Instance.IsLoggedIn)
        {
            ShowDisconnectDialog();
        }
        else
        {
            FacebookManager.Instance.Login();
        }
    }
}
