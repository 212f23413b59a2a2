/*
 * Counts how many times each level has been started and keeps the counts as a serialized
 * dictionary in ObscuredPrefs. These counts decide whether the level-up offer may show and how
 * many bonus balls a stuck player receives. Initialize must run first to load the stored counts,
 * and each LevelStarted call increments a count and saves it at once.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using Studio;

public class LevelUpMonitor : StudioSingleton<LevelUpMonitor>
{
	private const string PP_KEY = "LevelMonitorKey";

	private Dictionary<int, int> levelToPlayCountMap = new Dictionary<int, int>();

	public void Initialize()
	{
		// With no stored key an empty map is saved first, so ReadMap always finds a value to load.
		if (!ObscuredPrefs.HasKey(PP_KEY))
		{
			levelToPlayCountMap = new Dictionary<int, int>();
			SaveMap();
		}
		ReadMap();
	}

	public void LevelStarted(int levelNum)
	{
		if (levelToPlayCountMap.ContainsKey(levelNum))
		{
			levelToPlayCountMap[levelNum]++;
		}
		else
		{
			levelToPlayCountMap.Add(levelNum, 1);
		}
		SaveMap();
	}

	public bool CheckLevelUpPopup(int levelNum)
	{
		bool showLevelUp = false;
		int minPlayCount = 3;
		// Resulting minimum plays: 3 up to level 30, 2 up to level 100 and 1 beyond that; players
		// with 5 or more in-app dollars need only 1.
		if (levelNum <= 30)
		{
			minPlayCount = System.Math.Min(minPlayCount, 3);
		}
		else if (levelNum <= 100)
		{
			minPlayCount = System.Math.Min(minPlayCount, 2);
		}
		else
		{
			minPlayCount = System.Math.Min(minPlayCount, 1);
		}
		if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 5)
		{
			minPlayCount = System.Math.Min(minPlayCount, 1);
		}
		int playCount = GetPlayCount(levelNum);
		showLevelUp = playCount >= minPlayCount;
		if (showLevelUp)
		{
			StudioLog.Info("Will show level up now as user have played : " + playCount);
		}
		return showLevelUp;
	}

	public int GetPlayCount(int levelNum)
	{
		if (levelToPlayCountMap.ContainsKey(levelNum))
		{
			return levelToPlayCountMap[levelNum];
		}
		return 0;
	}

	public int GetExtraBalls(int level)
	{
		return GetBonusBalls(GetPlayCount(level));
	}

	private int GetBonusBalls(int playCount)
	{
		// The bonus is cumulative. Example: 10 plays give 10 balls and 20 plays give 25. From 40
		// plays on, 5 more are added for each full ten plays beyond 40, so 45 plays give 50 and 52
		// plays give 55.
		int step = 5;
		int bonusBalls = 0;
		if (playCount >= 4)
		{
			bonusBalls += step;
		}
		if (playCount >= 8)
		{
			bonusBalls += step;
		}
		if (playCount >= 13)
		{
			bonusBalls += step;
		}
		if (playCount >= 18)
		{
			bonusBalls += 2 * step;
		}
		if (playCount >= 25)
		{
			bonusBalls += 2 * step;
		}
		if (playCount >= 33)
		{
			bonusBalls += 2 * step;
		}
		if (playCount >= 40)
		{
			bonusBalls += (1 + (playCount - 40) / 10) * step;
		}
		StudioLog.Info("LevelUpMonitor:Player stuck PlayCount = " + playCount + " Awarding: " + bonusBalls);
		return bonusBalls;
	}

	private void ReadMap()
	{
		if (ObscuredPrefs.HasKey(PP_KEY))
		{
			levelToPlayCountMap = ObscuredPrefs.GetString(PP_KEY).DeserializeObject<Dictionary<int, int>>();
		}
	}

	private void SaveMap()
	{
		ObscuredPrefs.SetString(PP_KEY, levelToPlayCountMap.SerializeObject());
	}
}
