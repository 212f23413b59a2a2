/*
 * A how-to-play panel. ShowAction refreshes its text, shows the bird help and stores a callback.
 * Close tweens the panel out and then runs that callback.
 */
using UnityEngine;
using System;
using Studio;

public class HowToPlayHelp : StudioSingletonSafe<HowToPlayHelp>
{

    public enum HelpStyle
    {
        BirdHelp,
    }

    public PlaneTweener myTweener;
    System.Action onClose;

    public GameObject birdHelp;

    public G2UText howToPlay;

    void Awake()
    {
        base.Awake();
        // Hidden until the first Show.
        myTweener.gameObject.SetActive(false);
    }

    public void Show()
    {
        ShowAction(null);
    }

    public void ShowAction(System.Action onClose, ImageBlinker toShow = null)
    {
        howToPlay.Refresh();
        birdHelp.SetActive(true);

        // Replaces any earlier callback; Show passes null, which clears it.
        this.onClose = onClose;

        myTweener.Show();
    }

    public void Close()
    {
        myTweener.Close(() =>
        {
            // Skipped if this object has been destroyed during the close tween or no callback is
            // set.
            if (this != null && onClose != null)
            {
                onClose();
            }
        });
    }
}
