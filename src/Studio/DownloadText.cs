/*
 * Fetches a text file from a URL with a coroutine and hands the body to a callback on success.
 * Download rejects an empty URL, optionally passes the URL through RandomizeDaily, and starts
 * DownloadTextInternal.
 */
using System;
using System.Collections;
using Studio;
using UnityEngine;

namespace Studio
{
    public class DownloadText : StudioSingleton<DownloadText>
    {
        #region Public
        /// <summary>
        /// dailyRefresh defaults to true, so callers get the RandomizeDaily form of the URL unless
        /// they pass false. An empty URL is logged, and no callback follows.
        /// </summary>
        public void Download(string url, System.Action<string> onSuccessCb, bool dailyRefresh = true)
        {
            if (string.IsNullOrEmpty(url))
            {
                StudioLog.Error("DownloadText. Download: url is empty");
                return;
            }
            if (dailyRefresh)
            {
                url = StudioStringLib.RandomizeDaily(url);
            }
            StartCoroutine(DownloadTextInternal(url, onSuccessCb));
        }
        #endregion

        #region Private
        private IEnumerator DownloadTextInternal(string url, System.Action<string> callback)
        {
            StudioLog.Dbg("Downloading text file  at: " + url);

            using (WWW textDownloaded = new WWW(url))
            {
                yield return textDownloaded;
                // On an error the callback is not called, so callers must not depend on getting
                // one; the error is logged only while the network is reachable.
                if ((!string.IsNullOrEmpty(textDownloaded.error)) && StudioReachability.Instance.IsReachable)
                {
                    StudioLog.Error(StudioStringLib.RemoveParams(url) + " Failed to download text: " + textDownloaded.error);
                }
                else if (textDownloaded.isDone && string.IsNullOrEmpty(textDownloaded.error))
                {
                    // The error is tested again in the branch above this line because an error
                    // while unreachable skips the logging branch and must still not reach the
                    // callback.
                    callback(textDownloaded.text);
                }
            }
        }
        #endregion
    }
}
