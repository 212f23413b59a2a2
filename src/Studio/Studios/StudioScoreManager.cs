/*
 * Caches the best known score for each user and level, merges cloud score lists into that cache
 * and persists it as JSON under one ObscuredPrefs key. After each merge it recomputes each user's
 * highest level id and saves the cache. It also copies the current user's higher cloud scores and
 * unlock level into LevelPlayerPrefs. GetScoresToUpload works the other way, collecting local
 * level scores that beat the cached cloud score. Initialize has to run first so that the stored
 * cache is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;
using UnityEngine.UI;

using Studio;

namespace Studio.Studios {
	/// <summary>
	/// Dalmelix score manager.
	/// </summary>
	public class StudioScoreManager : MonoBehaviour {

		/// <summary>
		/// Maps a user id to a map from level id to the best score seen for that level.
		/// </summary>
		private Dictionary<string, Dictionary<long, long>> userLevelScoreMap = new Dictionary<string, Dictionary<long, long>>();

		private const string SCORE_MAP_PP_KEY = "StudiosScoreMapKey";

		/// <summary>
		/// This is derived from userLevelScoreMap on every update and is never stored itself.
		/// </summary>
		private Dictionary<string, long> userMaxLevelMap = new Dictionary<string, long>();

		public void Initialize() {
			ReadLocal();
		}

		public long GetScore(string userId, long level, long defaultVal = 0L) {

			if(userLevelScoreMap.ContainsKey(userId) && userLevelScoreMap[userId].ContainsKey(level)) {
				return userLevelScoreMap[userId][level];
			}

			return defaultVal;
		}

		public long GetMyScore(long level, long defaultVal = 0L) {
			return GetScore(StudioSingleton<SELDAVEX>.Instance.UserId, level, defaultVal);
		}


		public long GetUserMaxLevelScore(string userId, long defaultVal = 0L) {
			if(userMaxLevelMap.ContainsKey(userId)) {
				return userMaxLevelMap[userId];
			}

			return defaultVal;
		}

		/// <summary>
		/// The merge keeps the higher score. For example, a cached 500 and an incoming 300 leave
		/// 500, and duplicate entries in the list are harmless.
		/// </summary>
		public void ScoreListLoaded(List<StudiosScore> scoreList) {
			if(scoreList == null) return;

			 foreach(StudiosScore score in scoreList) {
				if(!userLevelScoreMap.ContainsKey(score.UserId)) {
					userLevelScoreMap[score.UserId] = new Dictionary<long, long>();
				}

				if(!userLevelScoreMap[score.UserId].ContainsKey(score.LevelId)) {
					userLevelScoreMap[score.UserId][score.LevelId] = 0;
				}

				userLevelScoreMap[score.UserId][score.LevelId] = Math.Max(score.ScoreValue, userLevelScoreMap[score.UserId][score.LevelId]);
			}

			UserLevelScoreMapUpdated();
			SyncLocalFromCloud(scoreList);
		}

		public List<StudiosScore> GetScoresToUpload() {

			var uploadList = new List<StudiosScore>();
			var localBest = new Dictionary<long, long>();

			//Get Local Score
			for(int i = 1 ; i <= StudioSingleton<ScoreManager>.Instance.MAX_LEVELS; i++) {

				//Skip Locked Chapters
				if(!LevelPlayerPrefs.GetUnlock(i)) {
					// Scanning stops at the first locked level, so no level after it is considered
					// even if it is unlocked. A level with no cached score is compared against 0,
					// so for example a local 350 against a cached 200 gets uploaded. The returned
					// entries carry no UserId.
					break;
				}

				long localScore = LevelPlayerPrefs.GetScore(i);

				if(StudioSingleton<SELDAVEX>.Instance.ScoreManager.GetMyScore(i) < localScore) {
					localBest.Add(i, localScore);
				}

			}

			foreach(var local in localBest) {

				StudiosScore score = new StudiosScore() {
					LevelId = local.Key,
					ScoreValue = local.Value
				};

				uploadList.Add(score);

			}

			return uploadList;
		}

		private void SyncLocalFromCloud(List<StudiosScore> cloudScoreList) {

			foreach(StudiosScore cloud in cloudScoreList) {

				if(cloud.UserId == StudioSingleton<SELDAVEX>.Instance.UserId) {

					int levelId = (int) cloud.LevelId;
					int scoreVal = (int) cloud.ScoreValue;

					if(scoreVal > LevelPlayerPrefs.GetScore(levelId)) {
						LevelPlayerPrefs.SetScore(levelId, scoreVal);
					}
				}
			}

			// The unlock is set to the current user's highest cached level id, for example
			// SetUnlock(14) when 14 is the largest key, or 0 when the user has no cached scores.
			LevelPlayerPrefs.SetUnlock((int) GetUserMaxLevelScore(StudioSingleton<SELDAVEX>.Instance.UserId));

		}

		private void PrintMap() {
			string str = string.Empty;
			foreach(var user in userLevelScoreMap) {
				str = str + "(User: [" + user.Key + "] : [ ";
				foreach(var pair in user.Value) {
					str = str + "(" + pair.Key + "," + pair.Value + "),";
				}

				str = str + "])";
			}
		}

		private void UserLevelScoreMapUpdated() {
			userMaxLevelMap.Clear();

			foreach(var user in userLevelScoreMap) {
				userMaxLevelMap[user.Key] = user.Value.Keys.Max();
			}

			SaveLocal();
		}

		private void SaveLocal() {
			ObscuredPrefs.SetString(SCORE_MAP_PP_KEY, Newtonsoft.Json.JsonConvert.SerializeObject(userLevelScoreMap));
		}

		private void ReadLocal() {
			if(ObscuredPrefs.HasKey(SCORE_MAP_PP_KEY)) {
				// The stored map replaces the in-memory one wholesale. The call below then
				// rebuilds the max-level map and writes the cache back.
				userLevelScoreMap = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Dictionary<long, long>>>(ObscuredPrefs.GetString(SCORE_MAP_PP_KEY));
			}

			UserLevelScoreMapUpdated();

		}

	}
}
