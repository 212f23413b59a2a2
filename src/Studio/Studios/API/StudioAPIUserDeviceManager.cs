/*
 * Keeps a locally cached device record and purchase summary in step with the server's "userdevice"
 * endpoint. Initialize loads both caches from ObscuredPrefs and schedules RefreshPause ten seconds
 * later. RefreshPause calls GetUserNow once the game-fetch event timer is ready. GetUserNow builds
 * a request whose flags depend on separate purchase and device timers and on whether the current
 * device snapshot differs from the cache. It sends the request, and on success stores the returned
 * records, restarts the matching timers and persists everything through Save. Failed, empty or
 * skipped calls leave the timers alone, so a later check tries again.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;


namespace Studio.Studios.API
{
    public class StudioAPIUserDeviceManager : StudioSingleton<StudioAPIUserDeviceManager>
    {
        private const string API_PATH = "userdevice";
        /// <summary>
        /// After any successful call, the game event is re-registered with 12 hours. That event
        /// gates the next fetch from RefreshPause.
        /// </summary>
        public const float REFRESH_HOURS_GAME = 12f;
        public const string PP_KEY_LAST_GAME = "StudioAPIDeviceManager.PP_KEY_LAST_GAME";
        public const string EVENT_LAST_FETCH_GAME = "StudioAPIDeviceManager.EVENT_LAST_FETCH_GAME";
        /// <summary>
        /// 168 hours is seven days between purchase summary refreshes.
        /// </summary>
        private const float REFRESH_HOURS_PURCHASE = 168f;
        private const string PP_KEY_LAST_PURCHASES = "StudioAPIDeviceManager.PP_KEY_LAST_PURCHASES";
        private const string EVENT_LAST_FETCH_PURCHASES = "StudioAPIDeviceManager.EVENT_LAST_FETCH_PURCHASES";
        /// <summary>
        /// Seconds before the first RefreshPause after Initialize.
        /// </summary>
        private const float DELAY_REGISTER = 10f;
        private const float REFRESH_HOURS_SAVE_DEVICE = 24f;
        private string PP_KEY_LAST_SAVE_DEVICE = "StudioAPIDeviceManager.PP_KEY_LAST_SAVE_DEVICE";
        private const string EVENT_LAST_SAVED_DEVICE = "StudioAPIDeviceManager.EVENT_LAST_SAVED_DEVICE";

        /// <summary>
        /// Cached server copies. lastFetchDevice is also the baseline the next device snapshot is
        /// compared against.
        /// </summary>
        public PurchaseSummary lastFetchPurchases;
        public RegisterDeviceRequest lastFetchDevice;
        /// <summary>
        /// Id of the pending delayed call, or null when none is scheduled.
        /// </summary>
        private int? tweenId;

        public void Initialize()
        {
            this.lastFetchPurchases = StudioJsonConvert.DeserializeObscuredPrefs<PurchaseSummary>(PP_KEY_LAST_PURCHASES, null);
            this.lastFetchDevice = StudioJsonConvert.DeserializeObscuredPrefs<RegisterDeviceRequest>(this.PP_KEY_LAST_SAVE_DEVICE, null);
            // The caches are loaded before the delayed call is scheduled, so the first request
            // sees them. A null result means nothing was stored, which makes the first request ask
            // for both records.
            this.tweenId = LeanTween.delayedCall(DELAY_REGISTER, RefreshPause).id;
        }

        /// <summary>
        /// Clears the id after cancelling, so repeated calls do nothing.
        /// </summary>
        private void CancelTween()
        {
            if (this.tweenId.HasValue)
            {
                LeanTween.cancel(this.tweenId.Value);
                this.tweenId = null;
            }
        }

        /// <summary>
        /// Cancels the pending delayed call first, so it cannot fire again after this path has run.
        /// </summary>
        protected override void RefreshPause()
        {
            base.RefreshPause();
            this.CancelTween();
            if (StudioSingleton<StudioEventManager>.Instance.IsReady(EVENT_LAST_FETCH_GAME, true))
            {
                this.GetUserNow();
            }
        }

        /// <summary>
        /// Writes only the caches that are set. A null cache leaves the previously stored prefs
        /// value in place.
        /// </summary>
        protected override void Save()
        {
            base.Save();
            this.CancelTween();
            if (this.lastFetchPurchases != null)
            {
                ObscuredPrefs.SetString(PP_KEY_LAST_PURCHASES, StudioJsonConvert.Serialize(this.lastFetchPurchases));
            }
            if (this.lastFetchDevice != null)
            {
                ObscuredPrefs.SetString(this.PP_KEY_LAST_SAVE_DEVICE, StudioJsonConvert.Serialize(this.lastFetchDevice));
            }
        }
        /// <summary>
        /// Purchases are requested when their timer is ready or nothing is cached, and the same
        /// rule applies to the device. The game-config flag stays off from the constructor.
        /// </summary>
        private GetUserRequest newGetUserRequest()
        {
            GetUserRequest getUserRequest = new GetUserRequest();

            getUserRequest.OpGetPurchase = (StudioSingleton<StudioEventManager>.Instance.IsReady(EVENT_LAST_FETCH_PURCHASES, true) || this.lastFetchPurchases == null);
            getUserRequest.OpGetDevice = (StudioSingleton<StudioEventManager>.Instance.IsReady(EVENT_LAST_SAVED_DEVICE, true) || this.lastFetchDevice == null);
            // A fresh snapshot is built on every request, then compared with the cached server
            // copy.
            RegisterDeviceRequest currentDevice = new RegisterDeviceRequest();
            currentDevice.Initialize();
            // When the snapshot has new data, fields matching the cache are stripped before it is
            // attached. OpGetDevice is forced on, so the request also asks for the device record.
            if (currentDevice.HasNewDataToUpload(this.lastFetchDevice))
            {
                currentDevice.RemoveDuplicates(this.lastFetchDevice);
                getUserRequest.ToSaveDevice = currentDevice;
                getUserRequest.OpGetDevice = true;
            }
            return getUserRequest;
        }
        public void GetUserNow()
        {
            GetUserRequest apiRequest = this.newGetUserRequest();
            
            // True when any flag is on or a device payload is attached.
            bool toFetch = apiRequest.OpGetDevice || apiRequest.OpGetGameConfig || apiRequest.OpGetPurchase || apiRequest.ToSaveDevice != null;

            // The call is skipped with an error log when there is nothing to fetch or no
            // advertiser id. The log shows the toFetch value and the studio advertiser id.
            if (!toFetch || !StudioSingleton<StudioIdentifiers>.Instance.HasAdvId)
            {
                StudioLog.Error(
                    string.Concat(new string[]
                    {
                    "GetUserReader: Not Reading User Data: ",
                    toFetch.ToString(),
                    ". mogAdv =",
                    StudioSingleton<StudioIdentifiers>.Instance.StudioAdvertiserId
                    }), null);

                return;
            }
            // When offline, nothing is sent and nothing is logged, so the timers stay as they are.
            if (!StudioSingleton<StudioReachability>.Instance.IsOffline)
            {
                string jsonBody = apiRequest.ToJson();
                
                StudioSingleton<StudioAPI>.Instance.Log("GetUserReader : " + jsonBody);
                StudioSingleton<StudioAPI>.Instance.SendJson(API_PATH, jsonBody, answer =>
                {
                    // A null answer returns without touching the caches or the timers.
                    if (answer == null)
                    {
                        return;
                    }
                    GetUserResponse response = new GetUserResponse();
                    response.FromJson(answer);
                    if (!response.IsSuccess)
                    {
                        return;
                    }
                    // The game timer restarts on every successful answer, even one that returns
                    // neither record.
                    StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(EVENT_LAST_FETCH_GAME, REFRESH_HOURS_GAME);
                    if (response.MyPurchase != null)
                    {
                        this.lastFetchPurchases = response.MyPurchase;
                        StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(EVENT_LAST_FETCH_PURCHASES, REFRESH_HOURS_PURCHASE);
                    }
                    if (response.MyDevice != null)
                    {
                        // The returned record replaces the cache entirely and becomes the baseline
                        // for the next comparison.
                        this.lastFetchDevice = response.MyDevice;
                        StudioSingleton<StudioEventManager>.Instance.ResetRegisterEventHours(EVENT_LAST_SAVED_DEVICE, REFRESH_HOURS_SAVE_DEVICE);
                    }
                    // Persists both caches and cancels any pending delayed call.
                    this.Save();
                });
            }
        }
    }
}
