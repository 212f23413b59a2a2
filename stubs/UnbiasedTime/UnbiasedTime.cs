// Stand-in for the UnbiasedTime asset: the system clock plus an offset that a test may set (the device's
// clock changed or time passed while the app was closed).
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    static UnbiasedTime instance;

    /// <summary>The stand-in's own setting: added to the system clock.</summary>
    public static TimeSpan Offset = TimeSpan.Zero;

    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("UnbiasedTimeSingleton").AddComponent<UnbiasedTime>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void Initialize() { }

    public bool IsTimeUpdated() { return true; }

    public DateTime Now() { return DateTime.Now + Offset; }

    public DateTime UtcNow() { return DateTime.UtcNow + Offset; }
}
