using Studio;
using UnityEngine;

/// <summary>
/// Counts shots per level play and sends the result to Firebase on every finish, and to Google
/// Analytics on a sampled basis.
/// </summary>
public class LevelPlayMonitor : StudioSingleton<LevelPlayMonitor>
{
	private const string CATEGORY = "LevelMonitor";

	private const int BOOST_BALLS_ADDITION = 3;

	private int myBallCount;

	private int myLevelNum;

	public void LevelStarted(int level)
	{
		myBallCount = 0;
		myLevelNum = level;
		// Levels outside 1..2700 are tracked but never reported as started.
		if (level >= 1 && level <= 2700)
		{
			LocalAnalytics.Instance.ReportLevelPlay(level);
			StudioFirebaseAnalytics.SendLevelStartHit(level);
		}
	}

	/// <summary>
	/// Percent chance of sending the Google event; early levels are sampled less, e.g. level 30
	/// gives 50.
	/// </summary>
	private float GetSamplingPercent()
	{
		int num = myLevelNum;
		if (num >= 1 && num <= 10)
		{
			return 10f;
		}
		if (num <= 25)
		{
			return 25f;
		}
		if (num <= 50)
		{
			return 50f;
		}
		if (num <= 100)
		{
			return 75f;
		}
		return 100f;
	}

	public void LevelFinished(bool won, bool usedLevelUp, int score)
	{
		string text = "Lose";
		if (won)
		{
			text = "Win";
			if (usedLevelUp)
			{
				text = "LevelUp";
			}
		}
		StudioFirebaseAnalytics.SendLevelMonitorHit(myLevelNum, myBallCount, score, text, LevelPlayerPrefs.GetStar(myLevelNum, score));
		string text2 = myLevelNum.ToLevelString();
		string arg = "Game-" + text2;
		// Level-up wins are always sent; other results only pass the sampling roll.
		if (!usedLevelUp && !StudioRandom.getRandomWeightageBool(GetSamplingPercent()))
		{
			return;
		}
		if (won && !usedLevelUp)
		{
			StudioGoogleAnalytics.Client.SendEventHit("LevelMonitor", "Win", text2, myBallCount, null, null, arg, false);
		}
		else if (won && usedLevelUp)
		{
			// Ball count is sent as -1 for level-up wins.
			StudioGoogleAnalytics.Client.SendEventHit("LevelMonitor", "LevelUp", text2, -1, null, null, arg, false);
		}
		else
		{
			StudioGoogleAnalytics.Client.SendEventHit("LevelMonitor", "Lose", text2, myBallCount, null, null, arg, false);
		}
	}

	public void BallShooted()
	{
		myBallCount++;
	}

	/// <summary>
	/// Boost balls count as shots in the total that is reported.
	/// </summary>
	public void BoostUsed(int balls)
	{
		myBallCount += balls;
	}
}
