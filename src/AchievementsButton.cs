/*
 * Hides itself whenever login is disabled. A click opens the achievements screen if the player is
 * already connected; otherwise it only starts a login connection.
 */
using UnityEngine;
using Studio;

public class AchievementsButton : StudioButtonBase
{

    private void OnEnable()
    {
        base.OnEnable();
        if (StudioSingleton<LoginManager>.Instance.IsEnabled == false)
        {
            this.gameObject.SetActive(false);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();

        if (StudioSingleton<LoginManager>.Instance.IsConnected)
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
        }
        else
        {
            // A click while disconnected only connects, so the user must click again to see
            // achievements.
            StudioSingleton<LoginManager>.Instance.Connect();
        }
    }
}
