/*
 * Defines the models that pass between the game and the score server. BaseModel gives each model
 * an update time and the key delimiter. BaseModelSingleton keeps one JSON copy per concrete type
 * in ObscuredPrefs, keyed by the runtime type name. StudiosUserData fills itself from the
 * identifier, analytics and store singletons and compares itself with another instance through
 * serialized JSON.
 */
using System;

using UnityEngine;

using Studio.Studios.API;
using Studio;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Studio.Studios {
	public class BaseModel {

		public const string DELIM = "|||||";

		public DateTime DateUpdated { get; set; }
	}

	public class BaseModelSingleton : BaseModel {

		/// <summary>
		/// The runtime type name gives each subclass its own storage slot, and all instances of one
		/// subclass share that slot.
		/// </summary>
		private string GetKey() {
			return this.GetType().Name;
		}

		public bool HasLocal() {
			return ObscuredPrefs.HasKey(GetKey());
		}

		public void DeleteLocal() {
			if(HasLocal()) {
				ObscuredPrefs.DeleteKey(GetKey());
			}
		}

		public bool LoadLocal() {

			if(HasLocal()) {
				// Returns true only when a stored copy exists, and the stored JSON is written into
				// this instance rather than into a new object.
				StudioJsonConvert.PopulateObject(ObscuredPrefs.GetString(GetKey()), this);
				return true;
			}

			return false;
		}

		public void SaveLocal() {
			ObscuredPrefs.SetString(GetKey(), Newtonsoft.Json.JsonConvert.SerializeObject(this));

		}

	}

	/// <summary>
	/// Dalmelix socialmap
	/// </summary>
	public class StudiosSocialMap : BaseModel {

		public string SocialId { get; set; }

		public string UserId { get; set; }

		public string Name { get; set; }

		public string PhotoUrl { get; set; }

		public string Email { get; set; }

		/// <summary>
		/// Compares the five string properties one by one and ignores DateUpdated. A null argument
		/// returns false.
		/// </summary>
		public bool IsSame(StudiosSocialMap map) {

			if(map == null && this != null) {
				return false;
			}

			return SocialId == map.SocialId &&
			UserId == map.UserId &&
			Name == map.Name &&
			Email == map.Email &&
			PhotoUrl == map.PhotoUrl;
		}

		public override string ToString() {
			return string.Format("[DalmelixSocialMap: SocialId={0}, UserId={1}, Name={2}, PhotoUrl={3}, Email={4}]", SocialId, UserId, Name, PhotoUrl, Email);
		}
	}

	public class StudiosScore : BaseModel {

		public long LevelId { get; set; }

		public string UserId { get; set; }

		public long ScoreValue { get; set; }

		/// <summary>
		/// For example, gameId "g1" and userId "u1" give "g1|||||u1".
		/// </summary>
		public static string GetKey(string gameId, string userId) {
			return gameId + DELIM + userId;
		}

		public override string ToString() {
			return string.Format("[StudiosScore: LevelId={0}, UserId={1}, ScoreValue={2}]", LevelId, UserId, ScoreValue);
		}
	}

	public class StudiosUserData : BaseModel {

		public string GameId {
            get;
            set;
        }

		public string UserId {  get; set; }

		public string AdvId { get; set; }

		public int MaxLevel { get; set; }

		public LocalAnalytics.Data LocalAnalyticsData { get; set; }

		public GameStoreData GameStoreData { get; set; }

		public void Initialize() {

			GameId = StudioSingleton<SELDAVEX>.Instance.GameId;
			UserId = StudioSingleton<SELDAVEX>.Instance.UserId;
			AdvId = StudioSingleton<StudioIdentifiers>.Instance.StudioAdvertiserId;
			MaxLevel = StudioSingleton<StudioGoogleAnalytics>.Instance.GetMaxLevel();

			if(LocalAnalytics.HasData) {
				LocalAnalyticsData = StudioSingleton<LocalAnalytics>.Instance.LocalData;
				// The cast to int drops any fractional minutes before the value is stored back and
				// later serialized.
				LocalAnalyticsData.TotalPlayTimeMin = (int) LocalAnalyticsData.TotalPlayTimeMin;
			}

			GameStoreData = new GameStoreData();
			GameStoreData.Initialize();
		}

		public bool IsSame(StudiosUserData data) {
			// Because whole serialized strings are compared, DateUpdated and every nested
			// analytics and store field must also match for the result to be true.
			return StudioJsonConvert.Serialize(this).Equals(StudioJsonConvert.Serialize(data));
		}

        public string ToJson() {
            // Properties that are null are left out of the JSON.
            return StudioJsonConvert.SerializeObjectIgnoreNull(this);
        }

	}
}
