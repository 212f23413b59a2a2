/*
 * Recorder singleton whose four status properties all return false and whose recording methods
 * have empty bodies; each pause refresh calls Initialize after the base handling.
 */
using Studio;
using UnityEngine;

public class StudioIosRecorder : StudioSingleton<StudioIosRecorder>
{
    public bool IsRecording
    {
        get { return false; }
    }

    public bool ShouldRecord
    {
        get { return false; }
    }

    public bool HasRecording
    {
        get { return false; }
    }

    public bool CanRecord
    {
        get { return false; }
    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        Initialize();
    }

    public void Initialize()
    {
    }

    public void StartRec()
    {
    }

    public void StopRec()
    {
    }

	public void ShareRec()
    {
	}
}
