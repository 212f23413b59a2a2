/*
 * Keeps the player's progress record on a remote server in step with the local game, using read,
 * create and update endpoints keyed by Facebook id and game name; it can also post JSON to a
 * configured base URL. Initialize must run first: it stores the game id, API key and flags, then
 * initializes the identifier and device singletons. SaveDataOnServer and CheckDataWithServer both
 * read the server record first and compare its MaxUnlockLevel with the local UnlockManager value,
 * then push, pull or create. Every request runs as a coroutine on this singleton through
 * CallLambda, which hands a success flag and the response text or an error string to a callback.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using SimpleJSON;

namespace Studio.Studios.API
{
    public class StudioAPI : StudioSingleton<StudioAPI>
    {
        /// <summary>
        /// All three endpoints take the same facebookId, gameName and token form fields; create and
        /// update also take a JsonData field holding a serialized UserData.
        /// </summary>
        public const string STUDIO_CREATE_API_PATH = "http://gameserver.example/PhpApi/create.php";
        public const string STUDIO_READ_API_PATH = "http://gameserver.example/PhpApi/read.php";
        public const string STUDIO_UPDATE_API_PATH = "http://gameserver.example/PhpApi/update.php";

        public const string TOKEN = "YOUR_API_TOKEN";
        const string GameName = "BubbleIcePop";

        public string DalmelixGameId;

        /// <summary>
        /// Sent as the x-api-key header by CallJson; it stays null until an Initialize overload
        /// runs.
        /// </summary>
        private string MogAPIKey;

        public bool isTest = false;
        /// <summary>
        /// Gates only Log; CallLambda and the sync methods write through Debug.Log whatever this
        /// flag says.
        /// </summary>
        public bool enableLogging;

        /// <summary>
        /// Seconds of unscaled time CallLambda waits for a response before reporting TIMEOUT.
        /// </summary>
        private const float CLIENT_TIMEOUT = 20f;

        public StudioAPI () {}

        #region Initialization

        /// <summary>
        /// The game id and API key read from StudiosAPISetting are trimmed, so surrounding
        /// whitespace in the settings is not stored.
        /// </summary>
        public void Initialize()
        {
            Initialize(StudiosAPISetting.getGameId().Trim(),
                       StudiosAPISetting.getAPIKey().Trim(),
                       StudiosAPISetting.isLogging(),
                       StudiosAPISetting.isTesting());
        }

        public void Initialize(string gameId, string apiKey, bool enableLogging, bool isTesting)
        {
            Initialize(gameId, apiKey, null, null, enableLogging, isTesting);
        }

        /// <summary>
        /// Stores the settings, then initializes StudioIdentifiers and after it
        /// StudioAPIUserDeviceManager, in that order.
        /// </summary>
        public void Initialize(string gameId, string apiKey, string accessKeyId, string accessKey, bool enableLogging, bool isTesting)
        {
            DalmelixGameId = gameId;
            MogAPIKey = apiKey;

            this.enableLogging = enableLogging;
            isTest = isTesting;

            StudioSingleton< StudioIdentifiers>.Instance.Initialize();

            StudioSingleton<StudioAPIUserDeviceManager>.Instance.Initialize();
        }

        #endregion Initialization

        #region General Methods

        public void Log(string message)
        {
            if (enableLogging) UnityEngine.Debug.Log(message);
        }

        #endregion General Methods

        #region Server Data

        /// <summary>
        /// Does nothing unless Facebook is logged in, because the record is keyed by the Facebook
        /// user id. It reads the record first and uploads only when the local level is ahead. If
        /// the read fails with a not-found message, it creates the record from the current snapshot
        /// and then calls CheckDataWithServer to reconcile again. Example: local 12 and server 9
        /// sends an update; local 9 and server 12 does nothing here.
        /// </summary>
        public void SaveDataOnServer()
        {
            if (StudioSingleton<FacebookManager>.Instance.IsLoggedIn == true)
            {
                WWWForm form = new WWWForm();
                form.AddField("facebookId", StudioSingleton<FacebookManager>.Instance.UserId);
                form.AddField("gameName", GameName);
                form.AddField("token", TOKEN);
                
                // The read reply must hold a records array whose first entry carries the stored
                // UserData, as a JSON string, under JsonData.
                StartCoroutine(CallLambda(STUDIO_READ_API_PATH, form, (bool success, string message) => 
                {
                    if(success)
                    {
                        JSONClass N = JSON.Parse(message) as JSONClass;
                        JSONArray jsonArray = N["records"] as JSONArray;
                        JSONClass json = jsonArray[0] as JSONClass;

                        UserData serverUserData                    = StudioJsonConvert.Deserialize<UserData>(json["JsonData"]);

                        // Only a strictly higher local level triggers an upload; an equal or lower
                        // local level leaves the server record as it is.
                        if (StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked > serverUserData.MaxUnlockLevel)
                        {
                            UserData data                   = new UserData();
                            data.SetUserData();
                            
                            // The same form, which already holds the key fields, gains JsonData,
                            // so the update addresses the record that was just read.
                            form.AddField("JsonData", data.SerializeObjectIgnoreNull());
                            StartCoroutine(CallLambda(STUDIO_UPDATE_API_PATH, form, (bool success1, string message1) =>
                                {
                                    if (success1)
                                    {
                                        Debug.Log("Updated Successful");
                                    }
                                    else
                                    {
                                        Debug.Log("here.." + message1);
                                    }
                                }));
                        }
                        
                    }
                    else
                    {
                        Debug.Log("here. When No Data Found.. ." + message);
                        // Both capitalizations are matched. Any other failure, including the
                        // TIMEOUT string from CallLambda, is only logged.
                        if (message.Contains("Not Found") || message.Contains("not found"))
                        {
                            UserData data                   = new UserData();
                            data.SetUserData();

                            form.AddField("JsonData", data.SerializeObjectIgnoreNull());
                            StartCoroutine(CallLambda(STUDIO_CREATE_API_PATH, form, (bool success1, string message1) =>
                                {
                                    if (success1)
                                    {
                                        CheckDataWithServer();
                                    }
                                    else
                                    {
                                    }
                                }));
                        }
                    }
                }));
            }
        }

        

        /// <summary>
        /// Unlike SaveDataOnServer, this skips the Facebook login check. It reconciles in both
        /// directions: a higher server level unlocks levels through ScoreManager, a higher local
        /// level calls SaveDataOnServer, and equal levels do nothing. Example: local 5 and server 8
        /// leads to UnlockedLevels(8).
        /// </summary>
        public void CheckDataWithServer()
        {
            WWWForm form = new WWWForm();
            form.AddField("facebookId", StudioSingleton<FacebookManager>.Instance.UserId);
            form.AddField("gameName", GameName);
            form.AddField("token", TOKEN);
            StartCoroutine(CallLambda(STUDIO_READ_API_PATH, form, (bool success, string message) =>
                {
                    if (success)
                    {
                        JSONClass N                 = JSON.Parse(message) as JSONClass;
                        JSONArray jsonArray         = N["records"] as JSONArray;
                        JSONClass json              = jsonArray[0] as JSONClass;

                        UserData serverUserData     = StudioJsonConvert.Deserialize<UserData>(json["JsonData"]);


                        if (StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked != serverUserData.MaxUnlockLevel)
                        {
                            if (StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked < serverUserData.MaxUnlockLevel)
                            {
                                StudioSingleton<ScoreManager>.Instance.UnlockedLevels(serverUserData.MaxUnlockLevel);
                            }
                            else
                            {
                                SaveDataOnServer();
                            }
                        }

                        

                        

                        
                    }
                    else
                    {
                        Debug.Log("here.." + message);
                        // A missing record is created from the current UserData snapshot, then
                        // read back by calling this method again.
                        if (message.Contains("Not Found") || message.Contains("not found"))
                        {
                            UserData data                   = new UserData();
                            data.SetUserData();

                            form.AddField("JsonData", data.SerializeObjectIgnoreNull());
                            StartCoroutine(CallLambda(STUDIO_CREATE_API_PATH, form, (bool success1, string message1) =>
                                {
                                    if (success1)
                                    {
                                        CheckDataWithServer();
                                    }
                                    else
                                    {
                                    }
                                }));
                        }
                    }
                }));
            
        }

        /// <summary>
        /// Posts a request's JSON to the path under the base URL with the API key; the answer's
        /// text, or null on an error, goes to the callback.
        /// </summary>
        public void SendJson(string path, string json, System.Action<string> callback)
        {
            StartCoroutine(CallJson(path, json, callback));
        }

        /// <summary>
        /// There is no client-side timeout here, unlike CallLambda; the coroutine waits as long as
        /// WWW takes to finish.
        /// </summary>
        IEnumerator CallJson(string path, string json, System.Action<string> callback)
        {
            var headers = new Dictionary<string, string> { { "Content-Type", "application/json" }, { "x-api-key", MogAPIKey } };
            using (var w = new WWW(StudiosAPISetting.getBaseUrl() + path, System.Text.Encoding.UTF8.GetBytes(json), headers))
            {
                yield return w;
                if (!string.IsNullOrEmpty(w.error))
                {
                    StudioLog.Warn("API: " + w.error + " at " + path);
                }
                callback(string.IsNullOrEmpty(w.error) ? w.text : null);
            }
        }

        /// <summary>
        /// Waits for the end of the current frame, then polls the request once per frame. The
        /// callback gets (true, text) on success, (false, error) on a network or HTTP error, and
        /// (false, "TIMEOUT") once more than CLIENT_TIMEOUT seconds pass. Example: for a request
        /// started at unscaled time 100, a poll at 120.02 sets timeout, and the loop ends on its
        /// next check.
        /// </summary>
        public IEnumerator CallLambda(string apiPath, WWWForm form, System.Action<bool, string> callback)
        {
            yield return new WaitForEndOfFrame();

            // Unscaled time keeps the timeout running even while Time.timeScale is zero.
            var start = Time.unscaledTime;
            var timeout = false;

            using (var w = new WWW(apiPath, form))
            {
                while (!w.isDone && !timeout)
                {
                    if (Time.unscaledTime - start > CLIENT_TIMEOUT)
                    {
                        timeout = true;
                    }
                    yield return null;
                }

                if (!timeout)
                {
                    yield return w;
                    
                    if (!string.IsNullOrEmpty(w.error))
                    {
                        Debug.Log("Lambda Error: " + w.text);

                        StudioLog.Warn("Lambda: " + w.error + " at " + apiPath);
                        callback.Invoke(false, w.error);
                    }
                    else
                    {
                        Debug.Log("here.. " + w.text);
                        callback.Invoke(true, w.text);
                    }
                }
                else
                {
                    Debug.Log("Time Out...");
                    // The request is given up without a response; callers see the literal TIMEOUT,
                    // which never matches the not-found checks.
                    callback.Invoke(false, "TIMEOUT");
                }
                w.Dispose();
            }
        }

        #endregion Server Data
    }
}
