/*
 * Sets up the score, social map and user data subsystem on this object's game object. Initialize
 * attaches the AWS SDK's Unity initializer, can turn on AWS logging, adds the five helper
 * components, hooks Facebook login and calls Activate. Activate runs a coroutine that waits until
 * login and the advertiser id are both present, initializes the score, social map and user data
 * managers and raises OnInitialized. It then waits for reachability, raises OnConnected and, one
 * second later, calls RefreshPause. RefreshPause refreshes the social map manager, saver and
 * loader at most once every ten minutes while connected. UserLoggedOut resets the loader and saver
 * timers and the throttle, then calls Activate again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Studio;
using Studio.Studios.API;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Studio.Studios {

	public class SELDAVEX : StudioSingleton<SELDAVEX> {

		public  bool ENABLED                {  get { return true; } }

		/// <summary>
		/// This is false whenever StudioLibSetting.IsAmazonUnderground() returns true, and
		/// StudiosScoreSaver.CheckUploadScore returns early in that case.
		/// </summary>
		public bool CAN_POST_SCORE {  get { return !StudioLibSetting.IsAmazonUnderground(); } }

		/// <summary>
		/// The component fields below are filled by Initialize through AddComponent, so they are
		/// null until Initialize has run.
		/// </summary>
		[HideInInspector]
		public StudioScoreManager ScoreManager;

		[HideInInspector]
		public StudiosSocialMapManager SocialMapManager;

		[HideInInspector]
		public StudiosScoreLoader ScoreLoader;

		[HideInInspector]
		public StudiosScoreSaver ScoreSaver;

		[HideInInspector]
		public StudiosUserDataManager UserDataManager;

		public string IdentityPoolId { get; private set; }

		public string GameId {  get { return StudioSingleton<StudioAPI>.Instance.DalmelixGameId; } }

        public bool IsInitialized {

			// HasInstance is checked first, so the short-circuit never reads StudioLogin.Instance
			// when no login singleton exists.
			get { return StudioSingleton<StudioLogin>.HasInstance && StudioSingleton<StudioLogin>.Instance.IsLoggedIn && StudioSingleton<StudioIdentifiers>.Instance.HasAdvId; }
		}

		public bool IsConnected {

			get { return IsInitialized && StudioSingleton<StudioReachability>.Instance.IsReachable; }
		}

		public string UserId {  get { return StudioSingleton<StudioLogin>.Instance.CognitoId; } }

		private const string PP_KEY_FB_USER_ID = "FacebookManaager.FbUserId";

		/// <summary>
		/// These static callbacks start as empty lambdas, so they can be invoked without a null
		/// check, and subscribers add to them with +=.
		/// </summary>
		public static Action OnInitialized = () => { };

		public static Action OnConnected = () => { };

		public static Action OnDataLoaded = () => { };

		public void Initialize(string identityPool, bool enableLoggin = false) {

			if(!ENABLED) {
				return;
			}

			// The AWS SDK's Unity initializer is attached here, ahead of the components that are
			// added below.
			Amazon.UnityInitializer.AttachToGameObject(this.gameObject);

			IdentityPoolId = identityPool;

			if(enableLoggin) {
				SetAwsLogging();
			}

			//Create Components
			ScoreManager = this.gameObject.AddComponent<StudioScoreManager>();
			SocialMapManager = this.gameObject.AddComponent<StudiosSocialMapManager>();
			ScoreLoader = this.gameObject.AddComponent<StudiosScoreLoader>();
			ScoreSaver = this.gameObject.AddComponent<StudiosScoreSaver>();
			UserDataManager = this.gameObject.AddComponent<StudiosUserDataManager>();

			StudioSingleton<StudioIdentifiers>.Instance.Initialize();

			//Event Subscriber
			FacebookManager.OnLogin -= FbLoggedIn;
			// Removing the handler before adding it keeps a single subscription when Initialize is
			// called more than once.
			FacebookManager.OnLogin += FbLoggedIn;

			//Check FbLogin now
			FbLoggedIn();
			// The direct FbLoggedIn call above covers a login that finished before the
			// subscription. Activate then starts the wait for login and connection.
			Activate();
		}

		/// <summary>
		/// Runs on each Facebook login event and once from Initialize. newLogin is true only when
		/// an id was stored earlier and differs from the current one, so a first-ever login passes
		/// false. The current id is stored afterwards.
		/// </summary>
		private void FbLoggedIn() {

			if(StudioSingleton<FacebookManager>.Instance.IsValidLogin) {

				//Check if user has different login before

				bool newLogin = false;

				if(ObscuredPrefs.HasKey(PP_KEY_FB_USER_ID)) {
					newLogin = (ObscuredPrefs.GetString(PP_KEY_FB_USER_ID) != StudioSingleton<FacebookManager>.Instance.UserId);
				}


				StudioSingleton<StudioLogin>.Instance.LoginFacebook(newLogin);

				ObscuredPrefs.SetString(PP_KEY_FB_USER_ID, StudioSingleton<FacebookManager>.Instance.UserId);

				//Logout Subscribie
				SPFacebook.OnLogOut -= FbLoggedOut;
				// The remove-then-add keeps a single logout handler, because this method runs
				// again on every login.
				SPFacebook.OnLogOut += FbLoggedOut;

                Debug.Log("Login Successful");

                //CheckMigration
                StudioSingleton<StudioAPI>.Instance.CheckDataWithServer();
			}
			else {
				StudioLog.Info("Dalmelix: Fb login is invalid");
			}
		}

		private void FbLoggedOut() {
			StudioSingleton<StudioLogin>.Instance.Logout();
		}

		/// <summary>
		/// Starting the Seldavex Subsystem to get connected and collect data from Server
		/// </summary>
		public void Activate() {
            StartCoroutine(WaitForInitialization());
        }

        /// <summary>
        /// The coroutine polls once per frame. Each Activate call starts another instance, and Save
        /// stops all of them through StopAllCoroutines.
        /// </summary>
        private IEnumerator WaitForInitialization() {

			while(!IsInitialized) {
				yield return null;
			}

			ScoreManager.Initialize();
			SocialMapManager.Initialize();
			UserDataManager.Initialize();
			OnInitialized();

			while(!IsConnected) {
				yield return null;
			}

			StudioLog.Warn("Dalmelix is connected : " + StudioSingleton<StudioLogin>.Instance.CognitoId);
			OnConnected();

			// lastRefresh still holds DateTime.MinValue on the first pass, so this RefreshPause
			// call passes the ten-minute check and triggers the first refresh.
			yield return new WaitForSeconds(1f);
			RefreshPause();

		}

		private DateTime lastRefresh = DateTime.MinValue;

		protected override void RefreshPause() {

			base.RefreshPause();

			if(ENABLED && IsConnected) {

				// For example, a refresh five minutes ago makes this call do nothing, while one
				// eleven minutes ago lets the refresh run and restarts the ten-minute window.
				if(DateTime.Now.Subtract(lastRefresh).TotalMinutes > 10.0) {
					lastRefresh = DateTime.Now;

					StudioLog.Info("----Dalmelix.RefreshPause---");
					StudioSingleton<StudioGoogleAnalytics>.Instance.SendCustomDimensions();
					SocialMapManager.Refresh();
					ScoreSaver.Refresh();
					ScoreLoader.Refresh();
				}
			}

		}

		protected override void Save() {
			base.Save();
			// This stops every coroutine on this component, including a pending
			// WaitForInitialization, and the wait resumes only when Activate is called again.
			StopAllCoroutines();
		}

		/// <summary>
		/// Marks the loader and saver events as due now and clears lastRefresh, so the first
		/// RefreshPause after reconnecting refreshes at once. It then restarts activation for the
		/// new identity.
		/// </summary>
		public void UserLoggedOut() {
			if(ENABLED) {
				StudioSingleton<StudioGoogleAnalytics>.Instance.SendCustomDimensions();
				ScoreLoader.IdentityChanged();
				ScoreSaver.IdentityChanged();
				lastRefresh = DateTime.MinValue;
				Activate();
			}
		}

		/// <summary>
		/// Sends AWS SDK logs to the Unity logger, logs every response up to a size limit of 4096,
		/// and writes metrics as JSON.
		/// </summary>
		private void SetAwsLogging() {

			Amazon.Util.LoggingConfig lc = Amazon.AWSConfigs.LoggingConfig;
			lc.LogTo = Amazon.LoggingOptions.UnityLogger;
			lc.LogMetrics = true;
			lc.LogResponses = Amazon.ResponseLoggingOption.Always;
			lc.LogResponsesSizeLimit = 4096;
			lc.LogMetricsFormat = Amazon.LogMetricsFormatOption.JSON;
		}

	}

}
