/*
 * A singleton that reports both beta and future-version checks as false and, after each pause
 * refresh that LocalAnalytics does not mark as a continued session, calls its empty Initialize.
 */
using Studio;
using UnityEngine;

public class AppInfoReader : StudioSingleton<AppInfoReader>
{
    private const string PP_KEY = "AppInfoReader.ReadInfo";
    private const float REFRESH_HOURS = 12;

    public void Initialize()
    {

    }
    protected override void RefreshPause()
    {
        base.RefreshPause();
        // Because this is first time from Awake or Start
        if (!LocalAnalytics.Instance.IsContinuedSession)
        {
            Initialize();
        }
    }

    public bool IsBetaVersion()
    {
        return false;
    }

    public bool IsFutureVersion()
    {
        return false;
    }
}
