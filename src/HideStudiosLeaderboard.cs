/*
 * Closes the leaderboard plane on the popup canvas whenever this object is enabled, if that canvas
 * exists.
 */
using UnityEngine;

public class HideStudiosLeaderboard : MonoBehaviour
{

    void OnEnable()
    {
        if (PopupCanvas.HasInstance)
        {
            PopupCanvas.Instance.studiosLeaderboardPlane.Close();
        }
    }
}
