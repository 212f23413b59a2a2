/*
 * Tracks the shots fired in one level attempt and reports the attempt's start and outcome to
 * analytics. LevelStarted resets the count, and BallShot and BoostUsed add to it. LevelFinished
 * sends the result to Firebase every time, but to Google Analytics only on a sampled share of
 * runs.
 */
using Studio;
using UnityEngine;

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
		// Levels outside 1..MAXLEVEL are tracked but never reported as started.
		if (level >= 1 && level <= LevelSelectController.MAXLEVEL)
		{
			LocalAnalytics.Instance.ReportLevelPlay(level);
			StudioFirebaseAnalytics.SendLevelStartHit(level);
		}
	}

	private float GetSamplingPercent()
	{
		// The sampling share grows with the level: level 8 gives 10%, level 40 gives 50% and level
		// 150 gives 100%. A level of 0 or below fails the first test and gets 25%.
		if (myLevelNum >= 1 && myLevelNum <= 10)
		{
			return 10f;
		}
		if (myLevelNum <= 25)
		{
			return 25f;
		}
		if (myLevelNum <= 50)
		{
			return 50f;
		}
		if (myLevelNum <= 100)
		{
			return 75f;
		}
		return 100f;
	}

	public void LevelFinished(bool won, bool usedLevelUp, int score)
	{
		string result = "Lose";
		if (won)
		{
			result = "Win";
			if (usedLevelUp)
			{
				result = "LevelUp";
			}
		}
		StudioFirebaseAnalytics.SendLevelMonitorHit(myLevelNum, myBallCount, score, result, LevelPlayerPrefs.GetStar(myLevelNum, score));
		string levelString = myLevelNum.ToLevelString();
		string screenName = "Game-" + levelString;
		// Runs that used level-up are always reported; all other runs pass only when the weighted
		// random draw succeeds.
		if (!usedLevelUp && !StudioRandom.getRandomWeightageBool(GetSamplingPercent()))
		{
			return;
		}
		if (won && !usedLevelUp)
		{
			StudioGoogleAnalytics.Client.SendEventHit(CATEGORY, "Win", levelString, myBallCount, null, null, screenName, false);
		}
		else if (won && usedLevelUp)
		{
			// Level-up wins send -1 in place of the ball count.
			StudioGoogleAnalytics.Client.SendEventHit(CATEGORY, "LevelUp", levelString, -1, null, null, screenName, false);
		}
		else
		{
			StudioGoogleAnalytics.Client.SendEventHit(CATEGORY, "Lose", levelString, myBallCount, null, null, screenName, false);
		}
	}

	public void BallShot()
	{
		myBallCount++;
	}

	public void BoostUsed(int balls)
	{
		myBallCount += balls;
	}
}
