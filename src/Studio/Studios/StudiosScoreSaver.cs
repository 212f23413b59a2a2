/*
 * Uploads unsaved scores, social maps and the user's own data to "score/save" on a repeating
 * LeanTween timer. Refresh schedules a check after 20 seconds. Each check cancels the tracked
 * tween, schedules the next check 300 seconds later and uploads, so the loop continues only while
 * CAN_POST_SCORE is true. Scores in the response are merged through the score manager, and
 * returned social maps reset a 24-hour social map timer.
 */
using UnityEngine;

using Amazon.CognitoIdentity;
using Amazon.CognitoIdentity.Model;

using Newtonsoft.Json;

using Studio.Studios.API;
using Studio;

using CodeStage.AntiCheat.ObscuredTypes;

namespace Studio.Studios {
	public class StudiosScoreSaver : MonoBehaviour {

		private const float SAVE_SCORE_REPEAT_RATE = 300f;

		private const string EVENT_SOCIAL_MAP_UPLOAD = "StudiosScoreSaver.EVENT_SOCIAL_MAP_UPLOAD";

		private const int SOCIAL_MAP_UPLOAD_HOURS = 24;

		private bool isUploading = false;

		public void IdentityChanged() {
			StudioSingleton<StudioEventManager>.Instance.NowEvent(EVENT_SOCIAL_MAP_UPLOAD);
		}

		private int? tweenId = null;

		public void Refresh() {
			tweenId = LeanTween.delayedCall(20f, CheckUploadScore).id;
		}

		private void UploadScore() {

			// Skipping here does not stop the loop, because CheckUploadScore has already scheduled
			// the next attempt.
			if(!StudioSingleton<SELDAVEX>.Instance.IsConnected || isUploading) {
				StudioLog.Warn("UploadScore is already upload or not connected: " + isUploading);
				return;
			}

			isUploading = true;
            SaveScoreRequest request = new SaveScoreRequest();
            // The flag passed in tells the social map manager whether the 24-hour upload timer is
            // due.
            request.SocialMaps = StudioSingleton<SELDAVEX>.Instance.SocialMapManager.GetSocialMapsToUpload(StudioSingleton<StudioEventManager>.Instance.IsReady(EVENT_SOCIAL_MAP_UPLOAD));
            request.Scores = StudioSingleton<SELDAVEX>.Instance.ScoreManager.GetScoresToUpload();
            request.MyData = StudioSingleton<SELDAVEX>.Instance.UserDataManager.GetUserDataToUpload();
            request.CleanUp();

            if(!request.HasDataToSave()) {
				StudioLog.Warn("UploadScore has no scores to save. Ignoring the request");
				isUploading = false;
				return;
			}

			// The callback always clears isUploading. A null answer leaves the social map timer as
			// it was, so its data is offered again on the next cycle.
			StudioSingleton<StudioAPI>.Instance.SendJson("score/save", request.ToJson(), answer => {
				isUploading = false;
				if(answer != null) {
					ScoresSavedToCloud(request, StudioJsonConvert.Deserialize<SaveScoreResponse>(answer));
				}
			});
		}

		public void CheckUploadScore() {
			if(!StudioSingleton<SELDAVEX>.Instance.CAN_POST_SCORE) {
				return;
			}

			// OnDestroy is reused to cancel the tween stored in tweenId before a new one is
			// stored.
			OnDestroy();

			tweenId = LeanTween.delayedCall(SAVE_SCORE_REPEAT_RATE, CheckUploadScore).id;
			UploadScore();
		}

		void OnDestroy() {
			if(tweenId.HasValue) {
				LeanTween.cancel(tweenId.Value);
			}
		}

		private void ScoresSavedToCloud(SaveScoreRequest request, SaveScoreResponse response) {

			if(response.Scores != null) {
				StudioSingleton<SELDAVEX>.Instance.ScoreManager.ScoreListLoaded(response.Scores);
			}

			if(response.SocialMaps != null) {
				StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(EVENT_SOCIAL_MAP_UPLOAD, SOCIAL_MAP_UPLOAD_HOURS);
				StudioSingleton<SELDAVEX>.Instance.SocialMapManager.SocialMapsLoaded(response.SocialMaps);
			}
		}
	}
}
