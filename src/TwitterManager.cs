/*
 * Initialises the Twitter plugin with consumer credentials. After a successful sign-in, it loads
 * the user's data and logs its raw JSON. The auth handler stays subscribed through failed attempts
 * and removes itself after the first success, while the user data handler removes itself on any
 * result.
 */
using UnityEngine;
using SA.Common.Pattern;
using Studio;

public class TwitterManager : StudioSingleton<TwitterManager>
{
    public void Initialize()
    {
        // Removing before adding keeps one auth handler if Initialize runs again.
        Singleton<SPTwitter>.Instance.OnAuthCompleteAction -= OnLoggedIn;
        Singleton<SPTwitter>.Instance.OnAuthCompleteAction += OnLoggedIn;
        Singleton<SPTwitter>.Instance.Init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
    }

    void OnLoggedIn(TWResult res)
    {
        if (res.IsSucceeded) {
            Singleton<SPTwitter>.Instance.OnAuthCompleteAction -= OnLoggedIn;

            Singleton<SPTwitter>.Instance.OnUserDataRequestCompleteAction -= OnUserDataRequestCompleteAction;
            Singleton<SPTwitter>.Instance.OnUserDataRequestCompleteAction += OnUserDataRequestCompleteAction;
            Singleton<SPTwitter>.Instance.LoadUserData();
        }
    }

    void OnUserDataRequestCompleteAction(TWResult res)
    {
        Singleton<SPTwitter>.Instance.OnUserDataRequestCompleteAction -= OnUserDataRequestCompleteAction;
        if (Singleton<SPTwitter>.Instance.userInfo != null) {
            StudioLog.Info("Twitter User: " + Singleton<SPTwitter>.Instance.userInfo.rawJSON);
        }
    }
}
