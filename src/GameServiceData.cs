/*
 * Polls the game service each frame and, the first time it is connected, asks ScoreManager to load
 * service data once per run.
 */
using UnityEngine;

public class GameServiceData : BaseIOSFeaturePreview
{
    static bool _startedToLoadAvatar = false;
    void Update()
    {
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            if (!_startedToLoadAvatar)
            {
                _startedToLoadAvatar = true;
                Studio.StudioSingleton<ScoreManager>.Instance.LoadDataFromGameService();
            }
        }
    }
}
