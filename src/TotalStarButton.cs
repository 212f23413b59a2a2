/*
 * On click, shows the player's star total against the maximum of three per level in a dialog over
 * the leaderboard popup, and closes that popup's leaderboard plane when the dialog closes.
 */
using UnityEngine;
using Studio;
using System;
using Candlelight;
using Google2u;
using DG.Tweening;

public class TotalStarButton : StudioButtonInteractable {

    public TotalStarsCounter counter;

    protected override void OnClick ()
	{
		base.OnClick ();

        // For example, 45 stars over 20 levels gives "45/60".
        string starStr = counter.totalStars + "/" + (3 * counter.totalLevels);
        // For right-to-left text the number is reversed, wrapped in size and colour markup, then
        // the whole string is reversed: "45/60" becomes "06/54", is wrapped, and comes back as
        // "45/60" with the markup mirrored around it.
        if (TextStrings.IsRTL)
        {
            starStr = StudioExtensions.Reverse(starStr);
        }
        starStr = string.Format("\n<size=60><color=#FFFFFFFF>{0}</color></size>\n", starStr);
        if (TextStrings.IsRTL)
        {
            starStr = StudioExtensions.Reverse(starStr);
        }

        StudioSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DALMELIX_LEADERBOARD, "TotalStarButton", StudioPivot.None, 99);       
        var dialog = StudioSingletonSafe<StudioDialog>.Instance.Show(string.Format( TextStrings.Get(Localization.rowIds.ID_EARNED_STARS_TEXT), starStr) + TextStrings.Get(Localization.rowIds.ID_EARNED_STARS_TEXT_NEW), TextStrings.Get(Localization.rowIds.ID_EARNED_STARS), null, true, StudioSingletonSafe<SpriteLoader>.Instance.iconStarPopUp, TweenMe.ShowEffect.Scale0to1, StudioPivot.None, "earn star2", true);

        dialog.Closed += delegate (string res)
        {
            // The handler checks HasInstance because the popup canvas may be gone by the time the
            // dialog closes.
            if (StudioSingletonSafe<PopupCanvas>.HasInstance)
            {
                StudioSingletonSafe<PopupCanvas>.Instance.studiosLeaderboardPlane.CloseDisable();
            }
        };
    }

}
