/*
 * Pauses the shared TimeScalor while this object is enabled and restarts it when the object is
 * disabled.
 */
using UnityEngine;
using Studio;

public class StopTime : MonoBehaviour {
	void OnEnable(){
		StudioSingleton<TimeScalor>.Instance.StopTime();
	}
	
	void OnDisable(){
        if (StudioSingleton<TimeScalor>.HasInstance)
        {
            StudioSingleton<TimeScalor>.Instance.StartTime();
        }
	}
}
