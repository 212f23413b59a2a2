/*
 * Reports each login network once per device: a PlayerPrefs flag keyed by the network name marks
 * it as reported, and only the first report sends a Login analytics event. A first Facebook login
 * also grants rewards, and a native login counts as GameCenter on iPhone and Google elsewhere.
 */
using Studio;

public class StudioLoginReporter : StudioSingleton<StudioLoginReporter>
{
    const string PP_KEY_LOGIN_PRE = "StudioLoginReporter.Login";

    public void Initialize()
    {
        ReportLogin("Default");
    }

    public void ReportFbLogin()
    {
        if(ReportLogin("Facebook"))
        {
            StudioSingleton<ItemManager>.Instance.IncrementCapOfLife(1, true);
            StudioSingleton<ItemManager>.Instance.AddGems(25, ReasonLabel.FBConnect);
            StudioSingleton<ItemManager>.Instance.FullLife();
        }
    }

    public void ReportNativeLogin()
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            ReportLogin("GameCenter");
        }
        else
        {
            ReportLogin("Google");
        }
    }

    /// <summary>
    /// Returns true only the first time for a network, e.g. the key
    /// "StudioLoginReporter.LoginFacebook"; "Default" also skips the Firebase login hit.
    /// </summary>
    bool ReportLogin(string network)
    {
        string ppKey = PP_KEY_LOGIN_PRE + network;
        if (!StudioPlayerPrefs.GetBool(ppKey))
        {
            StudioPlayerPrefs.SetBool(ppKey, true);
            StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit("Login", network);
            if(network != "Default")
                StudioFirebaseAnalytics.SendLoginHit(network);
            return true;
        }

        return false;
    }
}
