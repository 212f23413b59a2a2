// Stand-in for Stan's Assets' common code (SA.Common.Pattern.Singleton, SA.Common.Models.Result) and the
// small device services the game calls: package and URL checks, permissions, native popups, immersive
// mode, the Google+ button, app invites, the device id and the replay kit. The device has none of these
// features: no package is installed, no permission is granted, no recording is shown. A native popup
// shows until the host presses one of its buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static bool HasInstance { get { return instance != null; } }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                        DontDestroyOnLoad(instance.gameObject);
                    }
                }
                return instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    public class Result
    {
        public Result(bool succeeded) { IsSucceeded = succeeded; }
        public bool IsSucceeded { get; private set; }
    }
}

namespace SA.IOSNative.System
{
    public static class SharedApplication
    {
        /// <summary>Whether an app answers the URL scheme: none does on the stand-in device.</summary>
        public static bool CheckUrl(string url) { return false; }
    }
}

public class AN_PackageCheckResult
{
    public AN_PackageCheckResult(string packageName, bool installed) { this.packageName = packageName; IsSucceeded = installed; }
    public string packageName;
    public bool IsSucceeded { get; private set; }
}

public class AndroidNativeUtility : SA.Common.Pattern.Singleton<AndroidNativeUtility>
{
    public static event Action<AN_PackageCheckResult> OnPackageCheckResult = delegate { };

    static AndroidNativeUtility() { StandIn.Engine.Resetting += () => OnPackageCheckResult = delegate { }; }

    /// <summary>Answers that the package isn't installed.</summary>
    public void CheckIsPackageInstalled(string packageName) { OnPackageCheckResult(new AN_PackageCheckResult(packageName, false)); }

    public static void OpenSettingsPage(string packageName) { }
}

public enum AN_Permission { WRITE_EXTERNAL_STORAGE }

public class AN_GrantPermissionsResult { }

public class PermissionsManager : SA.Common.Pattern.Singleton<PermissionsManager>
{
    public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted = delegate { };

    static PermissionsManager() { StandIn.Engine.Resetting += () => ActionPermissionsRequestCompleted = delegate { }; }

    public static bool IsPermissionGranted(AN_Permission permission) { return false; }

    public static bool ShouldShowRequestPermission(AN_Permission permission) { return true; }

    /// <summary>Answers that the permission was declined.</summary>
    public void RequestPermissions(AN_Permission permission) { ActionPermissionsRequestCompleted(new AN_GrantPermissionsResult()); }
}

/// <summary>
/// A native popup: Show puts it on the device's screen, where the host presses one of its buttons
/// (StandIn.Engine.ClickPopup); that button's action runs and the popup goes.
/// </summary>
public class MNPopup
{
    internal static MNPopup shown;

    static MNPopup() { StandIn.Engine.Resetting += () => shown = null; }

    readonly List<KeyValuePair<string, Action>> actions = new List<KeyValuePair<string, Action>>();

    public MNPopup(string title, string message) { }

    public void AddAction(string title, Action action) { actions.Add(new KeyValuePair<string, Action>(title, action)); }

    public void Show() { shown = this; }

    /// <summary>Presses the button of this title; tells whether the popup had one.</summary>
    internal bool Press(string buttonTitle)
    {
        foreach (KeyValuePair<string, Action> action in actions)
        {
            if (action.Key != buttonTitle) continue;
            shown = null;
            action.Value();
            return true;
        }
        return false;
    }
}

public class ImmersiveMode : SA.Common.Pattern.Singleton<ImmersiveMode>
{
    public void EnableImmersiveMode() { }
}

public enum AN_PlusBtnSize { STANDARD }

public enum AN_PlusBtnAnnotation { INLINE }

public class AN_PlusButton
{
    public event Action ButtonClicked = delegate { };
    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation) { }
    public void SetGravity(TextAnchor anchor) { }
    public void Show() { }
    public void Hide() { }
    public void Refresh() { }
}

public class GP_AppInviteBuilder
{
    public GP_AppInviteBuilder(string title) { }
    public void SetMessage(string message) { }
    public void SetDeepLink(string url) { }
}

public class GP_AppInvitesController : SA.Common.Pattern.Singleton<GP_AppInvitesController>
{
    public void StartInvitationDialog(GP_AppInviteBuilder builder) { }
}

public class ISN_DeviceGUID
{
    readonly byte[] bytes = Guid.NewGuid().ToByteArray();
    public string Base64String { get { return Convert.ToBase64String(bytes); } }
}

public class ISN_Device
{
    static readonly ISN_Device current = new ISN_Device();
    public static ISN_Device CurrentDevice { get { return current; } }
    public ISN_DeviceGUID GUID { get; } = new ISN_DeviceGUID();
}

public class ISN_ReplayKit
{
    public static event Action<SA.Common.Models.Result> ActionRecordStarted = delegate { };
    public static event Action<SA.Common.Models.Result> ActionRecordStoped = delegate { };
}

public class BaseIOSFeaturePreview : MonoBehaviour { }
