/*
 * A clickable image that is visible only while the iOS recorder exists, can record and is
 * recording. A click opens a one-button dialog to start or stop recording. Game touch is turned
 * off while the dialog is open and turned back on when it closes. After a stop, it waits for
 * ReplayKit's stop event and shares the recording if the stop succeeded. It re-checks visibility
 * on every start and stop event.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;
using Google2u;
using rowIds = Google2u.Localization.rowIds;

[RequireComponent(typeof(Image))]
public class StudioIosRecordingImage : StudioButtonInteractable {

    private Image img;
    private GameplayController controller
    {
        get
        {
            return StudioSingletonScene<GameplayController>.Instance;
        }
    }

    void Awake()
    {
        base.Awake();
        img = GetComponent<Image>();

        // Removing the handler before adding it keeps the static event from holding two copies if
        // Awake runs again.
        ISN_ReplayKit.ActionRecordStarted -= HandleActionRecordStarted;
        ISN_ReplayKit.ActionRecordStarted += HandleActionRecordStarted;
        // Sets the starting visibility so the image matches the recorder before any event arrives.
        Check();
    }

    void OnDestroy()
    {
        ISN_ReplayKit.ActionRecordStarted -= HandleActionRecordStarted;
        ISN_ReplayKit.ActionRecordStoped -= this.HandleActionRecordStopped;
    }


    /// <summary>
    /// HasInstance is checked first, so the short-circuit never reaches Instance when no recorder
    /// exists.
    /// </summary>
    void Check()
    {
        img.enabled = StudioSingleton<StudioIosRecorder>.HasInstance && 
            StudioSingleton<StudioIosRecorder>.Instance.CanRecord && 
            StudioSingleton<StudioIosRecorder>.Instance.IsRecording;
    }

    void HandleActionRecordStopped(SA.Common.Models.Result res)
    {
        // One-shot handler: it unsubscribes itself, so each stop request gets a single share
        // attempt.
        ISN_ReplayKit.ActionRecordStoped -= this.HandleActionRecordStopped;
        if (res.IsSucceeded)
        {
            StudioSingleton<StudioIosRecorder>.Instance.ShareRec();
        }
        Check();
    }

    void HandleActionRecordStarted(SA.Common.Models.Result res)
    {
        Check();
    }


    protected override void OnClick()
    {
        base.OnClick();
        if (StudioSingleton<StudioIosRecorder>.Instance.IsRecording)
        {
            string buttonText = TextStrings.Get(rowIds.ID_STOP);
            GameTouch(false);
            StudioSingletonSafe<StudioDialog>.Instance.Show(TextStrings.Get(rowIds.ID_RECORDING_ON), TextStrings.Get(rowIds.ID_RECORD), new string[] {buttonText}).Closed += (string buttonPressedText) =>
            {
                GameTouch(true);
                if (buttonPressedText == buttonText)
                {
                    StudioSingleton<StudioIosRecorder>.Instance.StopRec();
                    // Remove-then-add keeps exactly one subscription even if stop is chosen twice
                    // before the stop event fires.
                    ISN_ReplayKit.ActionRecordStoped -= this.HandleActionRecordStopped;
                    ISN_ReplayKit.ActionRecordStoped += this.HandleActionRecordStopped;
                }
            };
           
        }
        else
        {
            string buttonText = TextStrings.Get(rowIds.ID_START);
            GameTouch(false);
            StudioSingletonSafe<StudioDialog>.Instance.Show(TextStrings.Get(rowIds.ID_RECORDING_OFF), TextStrings.Get(rowIds.ID_RECORD), new string[] { buttonText }).Closed += (string buttonPressedText) =>
            {
                GameTouch(true);
                if (buttonPressedText == buttonText)
                {
                    StudioSingleton<StudioIosRecorder>.Instance.StartRec();
                }
            };
           
        }
    }

    void GameTouch(bool enable)
    {
        controller.IsGameTouchActive = enable;
    }



}
