/*
 * Batches the loading of the user's own data, friends' scores and cross-promo user data into
 * single "score/load" requests. Callers queue ids with a delay, and Update calls LoadNow once the
 * subsystem is connected, a fetch is pending, none is in flight and the scheduled time has passed.
 * Each part of a request is gated by a timer in StudioEventManager. Timers are reset to three
 * hours only for data the server actually returned. Results are handed to the score, social map
 * and user data managers, and then OnDataLoaded is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Studio.Studios.API;
using Studio;
namespace Studio.Studios {
	public class StudiosScoreLoader : MonoBehaviour {

		private const string EVENT_LOAD_MY_DATA = "StudiosScoreLoader.EVENT_LOAD_MY_DATA";

		private const string EVENT_LOAD_FRIEND_SCORE = "StudiosScoreLoader.EVENT_LOAD_FRIEND_SCORE";

		private const string EVENT_LOAD_CROSS_PROMO = "StudiosScoreLoader.EVENT_LOAD_CROSS_PROMO";

		private List<string> pendingSocialQueue = new List<string>();

		private List<SocialKey> pendingCrossQueue = new List<SocialKey>();

		private const float LOAD_MY_SCORE_HOURS = 3f;

		private const float LOAD_FRIEND_SCORE_HOURS = 3f;

		private const float LOAD_CROSS_PROMO_HOURS = 3f;

		private bool isFetching = false;
		private bool isFetchPending = false;
		/// <summary>
		/// nextHit starts at float.MaxValue, so nothing is due before the first Enqueue.
		/// </summary>
		private float nextHit = float.MaxValue;

		/// <summary>
		/// Marks the own-data, friend-score and cross-promo events as due now. The per-friend keys
		/// built by GetFriendEventKey are not reset here.
		/// </summary>
		public void IdentityChanged() {
			StudioSingleton<StudioEventManager>.Instance.NowEvent(EVENT_LOAD_MY_DATA);
			StudioSingleton<StudioEventManager>.Instance.NowEvent(EVENT_LOAD_FRIEND_SCORE);
			StudioSingleton<StudioEventManager>.Instance.NowEvent(EVENT_LOAD_CROSS_PROMO);
		}

		public void Refresh() {
			Enqueue(3f);
		}

		public void LoadSocialIds(List<string> socialIds) {

			pendingSocialQueue.AddRange(socialIds);
			Enqueue(10f);
		}

		public void LoadCrossUserData(List<SocialKey> socialIds, bool loadNow = false) {

			pendingCrossQueue.AddRange(socialIds);
			if(loadNow) {
				StudioSingleton<StudioEventManager>.Instance.NowEvent(EVENT_LOAD_CROSS_PROMO);
				Enqueue(1f);
			}
			else {
				Enqueue(15f);
			}

		}

		/// <summary>
		/// A time that has already passed is replaced by the new one; otherwise the earlier time is
		/// kept, but never less than one second from now. For example, with now at 100 and nextHit
		/// at 100.5, Enqueue(15) gives max(101, min(100.5, 115)), which is 101.
		/// </summary>
		private void Enqueue(float delay) {

			float nextRequest = Time.realtimeSinceStartup + delay;

			if(nextHit < Time.realtimeSinceStartup) {
				nextHit = nextRequest;
			}
			else {
				nextHit = Math.Max(Time.realtimeSinceStartup + 1, Math.Min(nextHit, nextRequest));
			}

			isFetchPending = true;
		}

		private void Update() {

			// isFetching keeps requests from overlapping. While the subsystem is disconnected,
			// isFetchPending stays set, so the fetch runs after reconnecting.
			if(StudioSingleton<SELDAVEX>.Instance.IsConnected) {
				if(isFetchPending && !isFetching) {
					if(Time.realtimeSinceStartup > nextHit) {
						LoadNow();
					}
				}
			}
		}

		/// <summary>
		/// Two keys count as the same only when both GameId and SocialId match.
		/// </summary>
		private bool Contains(List<SocialKey> socialKeys, SocialKey id) {

			foreach(var sId in socialKeys) {
				if(sId.GameId == id.GameId && sId.SocialId == id.SocialId) {
					return true;
				}
			}

			return false;
		}

		private void LoadNow() {

			isFetchPending = false;
			isFetching = true;

			LoadScoreRequest request = new LoadScoreRequest();

			// The user's own data is requested only when its timer is due.
			if(StudioSingleton<StudioEventManager>.Instance.IsReady(EVENT_LOAD_MY_DATA, true)) {
				request.UserId = StudioSingleton<SELDAVEX>.Instance.UserId;
			}

			if(pendingCrossQueue != null && pendingCrossQueue.Count > 0) {

				// When the cross-promo timer is not due, the queued ids stay queued for a later
				// load. Otherwise they are copied without duplicates and the queue is cleared.
				if(StudioSingleton<StudioEventManager>.Instance.IsReady(EVENT_LOAD_CROSS_PROMO)) {

					request.CrossPromoIds = new List<SocialKey>();

					foreach(var id in pendingCrossQueue) {
						if(!Contains(request.CrossPromoIds, id)) {
							request.CrossPromoIds.Add(id);
						}
					}
					pendingCrossQueue.Clear();
				}
			}

			if(pendingSocialQueue != null && pendingSocialQueue.Count > 0) {

				request.SocialIds = new List<string>();

				foreach(var id in pendingSocialQueue) {
					// Friend ids whose timer is not ready are dropped, not kept, because the queue
					// is cleared below; a friend never loaded is ready.
					if(StudioSingleton<StudioEventManager>.Instance.IsReady(GetFriendEventKey(id), true) && !request.SocialIds.Contains(id)) {
						request.SocialIds.Add(id);
					}
				}
				pendingSocialQueue.Clear();
			}

			request.CleanUp();

			// When nothing is left to load after CleanUp, the in-flight flag is cleared and no
			// request is sent.
			if(!request.HasAnythingToLoad()) {
				isFetching = false;
				return;
			}

			// The callback always clears isFetching. A null answer skips processing, so no timer
			// is reset.
			StudioSingleton<StudioAPI>.Instance.SendJson("score/load", request.ToJson(), answer => {
				isFetching = false;
				if(answer != null) {
					ScoresLoadedFromCloud(StudioJsonConvert.Deserialize<LoadScoreResponse>(answer));
				}
			});

		}

		private void ScoresLoadedFromCloud(LoadScoreResponse cloudScores) {
            StudioLog.Warn("ScoresLoadedFromCloud");

            if (cloudScores.Scores != null) {

				//Reset Hour only if user has played
				foreach(StudiosScore score in cloudScores.Scores) {
					// The own-data timer is reset only when the response holds at least one score
					// for the current user; otherwise that data stays due on the next load.
					if(score.UserId == StudioSingleton<SELDAVEX>.Instance.UserId) {
						StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(EVENT_LOAD_MY_DATA, LOAD_MY_SCORE_HOURS);
						break;
					}
				}

				StudioSingleton<SELDAVEX>.Instance.ScoreManager.ScoreListLoaded(cloudScores.Scores);
			}

			if(cloudScores.SocialMaps != null) {

				foreach(StudiosSocialMap map in cloudScores.SocialMaps) {
					// Only friends that came back with a social map get their timer reset, so
					// friends who are missing from the response stay due.
					StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(GetFriendEventKey(map.SocialId), LOAD_FRIEND_SCORE_HOURS);
				}

				StudioSingleton<SELDAVEX>.Instance.SocialMapManager.SocialMapsLoaded(cloudScores.SocialMaps);
			}

			if(cloudScores.CrossUserData != null) {
				StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(EVENT_LOAD_CROSS_PROMO, LOAD_CROSS_PROMO_HOURS);
				StudioSingleton<SELDAVEX>.Instance.UserDataManager.LoadedCrossDataFromCloud(cloudScores.CrossUserData);
			}

			if(cloudScores.MyUserData != null) {
				StudioSingleton<SELDAVEX>.Instance.UserDataManager.LoadedMyDataFromCloud(cloudScores.MyUserData);
			}

			// OnDataLoaded is raised after every processed response, even one with all parts null.
			SELDAVEX.OnDataLoaded();
		}

		private string GetFriendEventKey(string socialId) {
			return EVENT_LOAD_FRIEND_SCORE + socialId;
		}

	}
}
