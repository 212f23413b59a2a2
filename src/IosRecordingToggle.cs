/*
 * Toggle shown only when recording is possible; its state is read from, and written back to, the
 * user setting recordingOn.
 */
using Studio;

public class IosRecordingToggle : StudioToggle
{

    private void OnEnable()
    {
        base.OnEnable();
        gameObject.SetActive(StudioIosRecorder.Instance.CanRecord);
        SetToggle(StudioSetting.Instance.userSetting.recordingOn);
    }

    public override void SetToggle(bool value)
    {
        base.SetToggle(value);
        StudioSetting.Instance.userSetting.recordingOn = value;
    }
}
