/*
 * Persists per-level best scores, the highest unlocked level and a cached star total in
 * ObscuredPrefs. It converts scores to 0 to 3 stars using the thresholds in
 * GlobalData.LevelConfigDataMap. Writing or deleting a score sets a static flag, so the star total
 * is recomputed over all levels on the next GetTotalStars call.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class LevelPlayerPrefs : MonoBehaviour
{
	private static bool totalStarsUpdatePending = true;

	private static string GetScoreKey(int level)
	{
		return "ScoreLevel-" + level;
	}

	public static int GetStar(int level)
	{
		return GetStar(level, GetScore(level));
	}

	/// <summary>
	/// Thresholds are checked from three stars down. Example with thresholds 1000/2000/3000: a
	/// score of 2500 gives 2 and a score of 999 gives 0. A level missing from the map, or mapped to
	/// null, also gives 0.
	/// </summary>
	public static int GetStar(int level, int score)
	{
		if (GlobalData.LevelConfigDataMap.ContainsKey(level))
		{
			GlobalData.LevelConfigData levelConfigData = GlobalData.LevelConfigDataMap[level];
			if (levelConfigData != null)
			{
				if (score >= levelConfigData.StarThreeScore)
				{
					return 3;
				}
				if (score >= levelConfigData.StarTwoScore)
				{
					return 2;
				}
				if (score >= levelConfigData.StarOneScore)
				{
					return 1;
				}
			}
		}
		return 0;
	}

	public static int GetScoreForStar(int level, int star)
	{
		if (GlobalData.LevelConfigDataMap.ContainsKey(level))
		{
			GlobalData.LevelConfigData levelConfigData = GlobalData.LevelConfigDataMap[level];
			if (levelConfigData != null)
			{
				// Out-of-range requests are clamped, so a star of 0 returns the one-star score and
				// a star of 5 returns the three-star score.
				star = Mathf.Clamp(star, 1, 3);
				if (star == 1)
				{
					return levelConfigData.StarOneScore;
				}
				if (star == 2)
				{
					return levelConfigData.StarTwoScore;
				}
				if (star == 3)
				{
					return levelConfigData.StarThreeScore;
				}
			}
		}
		return 0;
	}

	public static int GetScore(int level)
	{
		return ObscuredPrefs.GetInt(GetScoreKey(level), 0);
	}

	public static void SetScore(int level, int score)
	{
		// Only a score at least equal to the stored best is written; a lower score is ignored.
		if (score >= GetScore(level))
		{
			ObscuredPrefs.SetInt(GetScoreKey(level), score);
			totalStarsUpdatePending = true;
		}
	}

	public static void DeleteScore(int level)
	{
		ObscuredPrefs.DeleteKey(GetScoreKey(level));
		totalStarsUpdatePending = true;
	}

	public static bool GetUnlock(int level)
	{
		return level <= GetMaxUnlockedLevel();
	}

	public static bool SetUnlock(int level)
	{
		if (level > GetMaxUnlockedLevel())
		{
			SetMaxUnlockedLevel(level);
			return true;
		}
		return false;
	}

	public static void DeleteUnlock(int level)
	{
		// Unlocks are stored as a single maximum, so deleting level 5 while the maximum is 8
		// relocks levels 5 to 8. Level 1 can never be relocked.
		if (level <= GetMaxUnlockedLevel() && level >= 2)
		{
			SetMaxUnlockedLevel(level - 1);
		}
	}

	public static int GetMaxUnlockedLevel()
	{
		return ObscuredPrefs.GetInt("MaxUnlockedLevel", 1);
	}

	public static void SetMaxUnlockedLevel(int level)
	{
		ObscuredPrefs.SetInt("MaxUnlockedLevel", level);
		PlayerPrefs.Save();
	}

	public static int GetTotalStars()
	{
		UpdateTotalStars();
		return ObscuredPrefs.GetInt("TotalStars", 0);
	}

	public static void SetTotalStars(int stars)
	{
		ObscuredPrefs.SetInt("TotalStars", stars);
	}

	private static void UpdateTotalStars()
	{
		// The flag starts true, so the first call always computes the total; after that the stored
		// value is returned unchanged until a score changes.
		if (totalStarsUpdatePending)
		{
			int totalStars = 0;
			for (int i = 1; i <= LevelSelectController.MAXLEVEL; i++)
			{
				totalStars += GetStar(i);
			}
			SetTotalStars(totalStars);
		}
		totalStarsUpdatePending = false;
	}
}
