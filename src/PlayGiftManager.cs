/*
 * Tracks when the local play gift is next available as a Time.time deadline, nextHit. Initialize
 * restores that deadline from prefs: a stored negative remaining-seconds count marks the gift
 * ready, and otherwise the stored due date decides how far along the gift schedule the session
 * resumes. Reset reads the interval at sessionHitIndex, advances the index and sets the next
 * deadline. Save writes both the remaining seconds and the wall-clock due date back.
 */
using UnityEngine;
using Studio;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Play gift manager.
/// Purpose:
/// - Manages when play gift should be refilled.
/// </summary>
public class PlayGiftManager : StudioSingleton<PlayGiftManager> {
    public float nextHit = 0;

    private int sessionHitIndex;
    private const string PP_KEY = "PlayGiftManager.NextLocalGift";
    private const string PP_KEY_SECOND = "PlayGiftManager.RemainingSeconds";

    public void Initialize()
    {
        sessionHitIndex = 0;
        if (ObscuredPrefs.HasKey(PP_KEY_SECOND))
        {
            int secondsLeft = ObscuredPrefs.GetInt(PP_KEY_SECOND);
            if (secondsLeft < 0)
            {
                MarkReady();
            }
            else
            {
                SetSessionHit();
            }   
        }
        else
        {
            SetSessionHit();
        }
    }

    public float GetRemainingSeconds()
    {
        return nextHit - Time.time;
    }

    public string GetRemainingTimeString(string readyText = null)
    {
        // The cast truncates toward zero, so 0.9 seconds left gives 0, and readyText is returned
        // when supplied.
        int seconds = ((int)GetRemainingSeconds());
        if (seconds <= 0 && readyText != null )
        {
            return readyText;
        }
        var timespan = new TimeSpan(0, 0, seconds);
        return timespan.ToStudioString();
    }

    public void Reset()
    {
        // The post-increment means the current index picks this interval and the next Reset uses
        // the following one.
        nextHit = Time.time + AppConfig.GetLocalGiftTime(sessionHitIndex++);
    }

    public bool IsAvailable()
    {
        return Time.time > nextHit;
    }

    public void MarkReady()
    {
        if (!IsAvailable())
        {
            // Setting the deadline to the current time makes IsAvailable true only once Time.time
            // moves past it, because its comparison is strict.
            nextHit = Time.time;
        }
    }

    void SetSessionHit()
    {
        if (StudioObscuredPrefs.HasKey(PP_KEY))
        {
            DateTime nextGift = StudioObscuredPrefs.GetDate(PP_KEY);
            // This is the number of seconds from now to the stored due date; zero or less means
            // the gift fell due while the game was closed.
            int diff = ((int) nextGift.Subtract(DateTime.Now).TotalSeconds);
            if (diff > 0)
            {
                int i = 0;
                // Finds the first schedule step whose interval exceeds the remaining time; if none
                // does, i ends at the array length.
                for (i = 0; i < AppConfig.LocalGiftTime.Length; i ++)
                {
                    if (diff < AppConfig.GetLocalGiftTime(i))
                    {
                        break;
                    }
                }

                // With intervals 30, 40 and 60 and a diff of 50, the loop stops at i = 2 and the
                // index becomes 3; Reset below then times nextHit from the interval at index 3,
                // not from diff.
                sessionHitIndex = (i+1);
            }
            else
            {
                // The gift fell due while the game was closed.
                MarkReady();
                return;
            }
        }

        // Runs when no date was found or it is still ahead, so nextHit is set from the current
        // sessionHitIndex.
        Reset();
    }

	protected override void Save() 
	{
        base.Save();
        // Remaining seconds go negative once the gift is available, and Initialize reads a
        // negative value as ready.
        ObscuredPrefs.SetInt(PP_KEY_SECOND, ((int)GetRemainingSeconds()));
        // The due date is stored as wall-clock time, so time spent with the game closed counts
        // toward the gift.
        StudioObscuredPrefs.SetDate(PP_KEY, DateTime.Now.AddSeconds(GetRemainingSeconds()));
	}
}
