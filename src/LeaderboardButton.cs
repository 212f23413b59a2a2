/*
 * On click, shows the high-score leaderboard when the game service is connected; otherwise it
 * starts a connection and shows nothing.
 */
using UnityEngine;

public class LeaderboardButton : Studio.StudioButtonInteractable {

    protected override void OnClick()
    {
        base.OnClick();

        if (Studio.StudioSingleton<LoginManager>.Instance.IsConnected)
        {
            Studio.StudioSingleton<GameServiceManager>.Instance.ShowLeaderboardHighScoreUI();
        }
        else
        {
            LoginManager.Instance.Connect();
        }
    }
}
