/*
 * Asks Android users for permission to write external storage through native popups, in two flows.
 * The periodic flow shows a randomly chosen justification at most once per 168 hours. The photo
 * flow stores a callback, then shows either an explanation or, after a permanent decline, a
 * one-time offer to open app settings. That callback runs when the user refuses, when the request
 * completes, or straight away if no prompt is needed. Player prefs remember whether permission was
 * ever requested and whether the settings offer was shown.
 */
using UnityEngine;
using System;
using Studio;
using Google2u;
using rowIds = Google2u.Localization.rowIds;

public class StudioPermissionRequester : StudioSingleton<StudioPermissionRequester> {

    public const string EXT_PROMPT_TIME_PERF = "EXT_PROMPT_TIME_PERF";
    
    /// <summary>
    /// Hours between periodic prompts; 168 hours is seven days.
    /// </summary>
    private const int EXT_PROMPT_GAP_PERF = 168;
    private const string EXT_PERMISSION_REQUESTED_KEY = "WelrinorPermissionRequester.EXT_PERMISSION_REQUESTED_KEY";
    private const string EXT_PERMISSION_PHONE_SETTING_KEY = "WelrinorPermissionRequester.EXT_PERMISSION_PHONE_SETTING_KEY";

    private System.Action photoShareCallback;

    public bool HasExtPermission()
    {
        return PermissionsManager.IsPermissionGranted(AN_Permission.WRITE_EXTERNAL_STORAGE);
    }

    void RedirectToAppSetting()
    {
        AndroidNativeUtility.OpenSettingsPage("android.settings.APPLICATION_DETAILS_SETTINGS");
    }

    bool HasDeclinedExtPermForever()
    {
        // Treated as declined forever when the permission was requested before and Android no
        // longer suggests showing a rationale.
        return (StudioPlayerPrefs.GetBool(EXT_PERMISSION_REQUESTED_KEY) && !PermissionsManager.ShouldShowRequestPermission(AN_Permission.WRITE_EXTERNAL_STORAGE));
    }

    bool HasShownOpenAppSettingPrompt()
    {
        return StudioPlayerPrefs.GetBool(EXT_PERMISSION_PHONE_SETTING_KEY);
    }

    public bool CanPromptForExtPermission(bool photoShareMode)
    {
        if (!photoShareMode)
        {
            // Example: a prompt stored 200 hours ago gives 200 > 168, so a new prompt is allowed;
            // one stored 100 hours ago is refused.
            var ts = DateTime.UtcNow.Subtract(StudioPlayerPrefs.GetDate(EXT_PROMPT_TIME_PERF));
            return ts.TotalHours > EXT_PROMPT_GAP_PERF;
        }
        else
        {
            // In photo mode a prompt is allowed unless the user has declined forever and the
            // settings offer has already been shown.
            return !HasDeclinedExtPermForever() || !HasShownOpenAppSettingPrompt(); 
        }
    }

    public void RequestExtPermForPerf()
    {
        if (!HasExtPermission() && CanPromptForExtPermission(false))
        {
            var message = TextStrings.Get(StudioRandom.pickRandom<rowIds>(rowIds.ID_ANDROID_EXT_STORAGE_JUSTI_CACHE, rowIds.ID_ANDROID_EXT_STORAGE_JUSTI_INTERNET));

            // The time is saved before the popup appears, so even a Deny answer starts the next
            // 168-hour gap.
            StudioPlayerPrefs.SetDate(EXT_PROMPT_TIME_PERF, DateTime.UtcNow);
            MNPopup popUp = new MNPopup(TextStrings.Get(rowIds.ID_PERMISSION_REQUIRED), message);
            popUp.AddAction(TextStrings.Get(rowIds.ID_GRANT), RequestExtPermission);
            popUp.AddAction(TextStrings.Get(rowIds.ID_DENY), () => { });
            popUp.Show();
        }
    }

    private void RequestExtPermission()
    {
        // The flag must be set before requesting, so HasDeclinedExtPermForever can later tell a
        // permanent refusal from a first request.
        StudioPlayerPrefs.SetBool(EXT_PERMISSION_REQUESTED_KEY, true);
        PermissionsManager.Instance.RequestPermissions(AN_Permission.WRITE_EXTERNAL_STORAGE);
    }

    public void RequestExtPermForPhoto(System.Action onCallback)
    {
        // Kept in a field so later popup actions can reach it; a later call replaces it.
        photoShareCallback = onCallback;

        if (!HasExtPermission() && CanPromptForExtPermission(true))
        {
            bool isDeclinedForever = HasDeclinedExtPermForever();
            if (isDeclinedForever)
            {
                // Marking the offer as shown now makes the open-settings popup appear only once.
                StudioPlayerPrefs.SetBool(EXT_PERMISSION_PHONE_SETTING_KEY, true);
            }
            
            string msgDesc = TextStrings.Get(isDeclinedForever ? rowIds.ID_PERMISSION_REQUEST_SHARE_MESSAGE_2 : rowIds.ID_PERMISSION_REQUEST_SHARE_MESSAGE);
            string btnYes = TextStrings.Get(isDeclinedForever ? rowIds.ID_OPEN_SETTINGS : rowIds.ID_OKAY);
            string btnNo = TextStrings.Get(isDeclinedForever ? rowIds.ID_PERMISSION_CANCEL : rowIds.ID_NOPE);

            MNPopup popUp = new MNPopup(TextStrings.Get(rowIds.ID_PERMISSION_REQUIRED), msgDesc);
            popUp.AddAction(btnYes, OnYes);
            popUp.AddAction(btnNo, CallbackForPhoto);
            popUp.Show();
        }
        else
        {
            CallbackForPhoto();
        }
    }

    /// <summary>
    /// The settings path does not invoke the photo callback; only the request path does, through
    /// the completion handler.
    /// </summary>
    private void OnYes()
    {
        bool isDeclinedForever = HasDeclinedExtPermForever();
        if (isDeclinedForever)
        {
            RedirectToAppSetting();
        }
        else
        {
            PermissionsManager.ActionPermissionsRequestCompleted -= HandleActionPermissionsRequestCompleted;
            PermissionsManager.ActionPermissionsRequestCompleted += HandleActionPermissionsRequestCompleted;

            RequestExtPermission();
        }
    }


    private void HandleActionPermissionsRequestCompleted(AN_GrantPermissionsResult res)
    {
        // One-shot: unsubscribing here means each request result triggers the callback once.
        PermissionsManager.ActionPermissionsRequestCompleted -= HandleActionPermissionsRequestCompleted;
        CallbackForPhoto();

    }

    private void CallbackForPhoto()
    {
        if (photoShareCallback != null)
        {
            photoShareCallback();
        }
    }

}
