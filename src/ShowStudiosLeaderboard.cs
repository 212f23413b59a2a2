/*
 * Opens the leaderboard popup each time this object is enabled, and again on each Facebook login
 * while it stays enabled. With showOnlyIfFBConnected set, it opens only once friends permission
 * has been granted. A positive addDelay defers the popup through a LeanTween delayed call.
 * Disabling unsubscribes, cancels any pending call and closes the leaderboard panel.
 */
using UnityEngine;
using Studio;

public class ShowStudiosLeaderboard : MonoBehaviour
{
    public bool showOnlyIfFBConnected;

    public float addDelay;

    private int? tweenId;

    void OnEnable()
    {
        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;
        Check();
    }

    void Check()
    {
        if (!showOnlyIfFBConnected || StudioSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions) {
            if (addDelay > 0f) {
                // The id is stored so that OnDisable can cancel a show that is still pending.
                tweenId = LeanTween.delayedCall(gameObject, addDelay, ShowNow).id;
            } else {
                ShowNow();
            }
        }
    }

    void ShowNow()
    {
        if (StudioSingletonSafe<PopupCanvas>.HasInstance) {
            StudioSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DALMELIX_LEADERBOARD);
        }
    }

    void OnDisable()
    {
        FacebookManager.OnLogin -= Check;

        if (tweenId != null) {
            LeanTween.cancel(tweenId.Value);
        }

        if (StudioSingletonSafe<PopupCanvas>.HasInstance) {
            StudioSingletonSafe<PopupCanvas>.Instance.studiosLeaderboardPlane.Close();
        }
    }
}
