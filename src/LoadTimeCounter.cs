/*
 * Measures real time between StartTime and StopTime with Time.realtimeSinceStartup, unaffected by
 * Time.timeScale, and logs it as a warning.
 */
using Studio;
using UnityEngine;

public class LoadTimeCounter : StudioSingletonSafe<LoadTimeCounter>
{
    float start;
    public void StartTime()
    {
        Debug.LogWarning("--Start----");

        start = Time.realtimeSinceStartup;
    }


    public void StopTime()
    {
        // Without a prior StartTime, start is 0 and the log shows seconds since startup.
        float end = Time.realtimeSinceStartup - start;
      
        Debug.LogWarning("Time taken = " + end);

    }

}
