/*
 * Applies the logging level chosen on this component to StudioLog when it starts.
 */
using UnityEngine;
using Studio;

public class StudioLoggingLevel : MonoBehaviour
{
    public StudioLog.LoggingLevel level;

    void Start()
    {
        StudioLog.SetLoggingLevel(level);
    }
}
