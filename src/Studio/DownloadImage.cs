/*
 * Loads images by URL through three layers: an in-memory dictionary, PNG files under the
 * persistent data folder, and a network download. Download tries the cache first and starts a
 * coroutine only on a miss or a stale file. The coroutine waits for any other download, checks
 * again for a fresh file, then fetches, keeps and saves the texture. Start wipes the folder when
 * more than 15 days have passed since the last wipe, and textures narrower than 32 pixels count as
 * invalid throughout.
 */
using System;
using System.Collections;
using System.IO;
using Studio;
using UnityEngine;
using System.Collections.Generic;

namespace Studio
{
    public class DownloadImage : StudioSingleton<DownloadImage>
    {
        public const string FOLDER_NAME = "img";
        private const int MAX_CACHE_HOURS = 120;
        private const int MAX_DAYS = 15;
        const TextureFormat FORMAT = TextureFormat.RGBA4444;

        private string prefixPath;
        Dictionary<string, Texture2D> memCache = new Dictionary<string, Texture2D>();
        private const float MAX_WAIT_SEC = 10;
        /// <summary>
        /// Static so every coroutine shares it; it lets one network fetch run at a time, with
        /// waiting capped at MAX_WAIT_SEC.
        /// </summary>
        private static volatile bool isDownloading = false;
        public bool IsValidTex2D(Texture2D tex2D)
        {
            // A 2x2 texture that LoadImage did not replace fails this test, as does any image
            // under 32 pixels wide.
            return tex2D != null && tex2D.width >= 32;
        }

        public void Initialize()
        {

        }
        void Start()
        {
            // GetDate defaults to now below, so with no stored date the difference is zero and
            // nothing is cleared on the first run.
            string dir = Application.persistentDataPath + "/" + FOLDER_NAME;
            //Days since Last Clear is greater than 15
            if (DateTime.Now.Subtract(StudioPlayerPrefs.GetDate("LastClean", DateTime.Now)).TotalDays > MAX_DAYS)
            {
                Clear();
            }
            // Runs after Clear so the folder exists again before any download saves into it.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        public void Clear()
        {
            string dir = Application.persistentDataPath + "/" + FOLDER_NAME;
            if (Directory.Exists(dir))
            {
                StudioLog.Warn("Deleting: " + dir);
                Directory.Delete(dir, true);
            }
            StudioPlayerPrefs.SetDate("LastClean", DateTime.Now);
        }

        /// <summary>
        /// Builds a file name from host and path only, escaped so slashes cannot form subfolders;
        /// two URLs that differ only in their query share one file. An unparsable URL is used as it
        /// stands.
        /// </summary>
        private string GetCleanedUrl(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                return WWW.EscapeURL(uri.Authority + uri.AbsolutePath);
            }
            catch (Exception ex)
            {
                StudioLog.Error("Invalid Url: " + ex.Message);
                return url;
            }

        }

        private string GetPersistentFilePath(string url)
        {
            if (string.IsNullOrEmpty(prefixPath))
            {
                prefixPath = Application.persistentDataPath + "/" + FOLDER_NAME + "/";
            }
            return prefixPath + GetCleanedUrl(url);
        }

        public void DownloadValid(string url, System.Action<Texture2D> downloaded, bool memory = false)
        {
            // Invalid results are destroyed and never reach the caller, so downloaded gets only a
            // valid texture and is not called at all on failure.
            Download(url, (Texture2D res) =>
                {
                    if (IsValidTex2D(res))
                    {
                        downloaded(res);
                    }
                    else if (res != null)
                    {
                        UnityEngine.Object.Destroy(res);
                        StudioLog.Warn("Invalid photo downloaded: " + url);
                    }
                }, memory
            );
        }

        /// <summary>
        /// Returns true only when the caller has been served and no download is needed. A disk file
        /// older than 120 hours is still served, unless freshOnly, but kept out of memory and false
        /// is returned, so a fresh copy is fetched and the callback runs a second time.
        /// </summary>
        bool TryReadFromCache(string url, System.Action<Texture2D> downloaded, bool memory = false, bool freshOnly = false)
        {
            // A memory entry is served only while it is still valid; otherwise the disk layer is
            // tried.
            if (memCache.ContainsKey(url) && IsValidTex2D(memCache[url]))
            {
                downloaded(memCache[url]);
                return true;
            }

            try
            {

                string persistentFilePath = GetPersistentFilePath(url);
                bool exists = File.Exists(persistentFilePath);
                bool fresh = exists && DateTime.UtcNow.Subtract(File.GetLastWriteTimeUtc(persistentFilePath)).TotalHours < MAX_CACHE_HOURS;
                if (exists && (fresh || !freshOnly))
                {
                    // The 2x2 size is replaced by LoadImage when the bytes decode.
                    Texture2D res = new Texture2D(2, 2, FORMAT, false);
                    res.LoadImage(File.ReadAllBytes(persistentFilePath));
                    if (IsValidTex2D(res))
                    {
                        // Only a fresh disk copy goes into memory, so a stale one cannot satisfy
                        // later memory hits.
                        if (memory && fresh)
                        {
                            AddToMemory(url, res);
                        }
                        downloaded(res);
                        if (fresh)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        UnityEngine.Object.Destroy(res);
                    }
                }
            }
            catch (Exception ex)
            {
                StudioLog.Warn("Error when image caching: " + ex.Message);
            }
            return false;
        }
        public void Download(string url, System.Action<Texture2D> downloaded, bool memory = false)
        {
            // A null callback is also rejected here, so every later path can call downloaded
            // without a check.
            if (string.IsNullOrEmpty(url) || downloaded == null)
            {
                StudioLog.Error("DownloadImageInternal- Download: url is empty");
                if (downloaded != null)
                {
                    downloaded(null);
                }
                return;
            }
            if (!TryReadFromCache(url, downloaded, memory))
            {
                StartCoroutine(DownloadImageInternal(url, downloaded, memory));
            }

        }

        void AddToMemory(string url, Texture2D downloadedTexture)
        {
            // The old texture for the same URL is destroyed before the new one is stored, so the
            // cache holds one texture per URL.
            if (memCache.ContainsKey(url))
            {
                if (memCache[url] != null)
                {
                    UnityEngine.Object.Destroy(memCache[url]);
                }
                memCache.Remove(url);
            }
            memCache.Add(url, downloadedTexture);
        }

        private IEnumerator DownloadImageInternal(string url, Action<Texture2D> downloaded, bool memory = false)
        {
            StudioLog.Dbg("Downloading image file  at: " + url);
            // Wait for image downloaded
            float start = Time.time;
            // only download one image at a time, no need to freeze for other tasks
            while (isDownloading && (Time.time - start) < MAX_WAIT_SEC)
            {
                yield return null;
            }
            // Checks the cache again because another coroutine may have saved this URL during the
            // wait; a stale file was served already.
            if(!TryReadFromCache(url, downloaded, memory, true)){
                isDownloading = true;
                using (WWW imageDownloaded = new WWW(url))
                {
                    yield return imageDownloaded;
                    // Cleared right after the request completes and before the result is
                    // processed, so the next waiting coroutine can start.
                    isDownloading = false;
                    // The error is logged only while the network is reachable, and the result is
                    // still checked below either way.
                    if ((!string.IsNullOrEmpty(imageDownloaded.error)) && StudioReachability.Instance.IsReachable)
                    {
                        StudioLog.Error(StudioStringLib.RemoveParams(url) + " Failed to download image: " + imageDownloaded.error);
                    }
                    if (imageDownloaded.isDone)
                    {
                        Texture2D textureDownloaded = imageDownloaded.texture;
                        if (IsValidTex2D(textureDownloaded))
                        {
                            // save image for later use
                            if (memory)
                            {
                                AddToMemory(url, textureDownloaded);
                            }
                            try
                            {
                                // Stored as PNG whatever the source format; a write failure only
                                // logs, and the caller still receives the texture.
                                File.WriteAllBytes(GetPersistentFilePath(url), textureDownloaded.EncodeToPNG());
                            }
                            catch (Exception ex)
                            {
                                StudioLog.Warn("Error when image caching: " + ex.Message);
                            }

                            downloaded(textureDownloaded);
                        }
                        else
                        {
                            if (textureDownloaded != null)
                            {
                                UnityEngine.Object.Destroy(textureDownloaded);
                            }
                            // Unlike DownloadValid, a failed download reaches this callback as
                            // null.
                            downloaded(null);
                        }
                    }
                }
            }
        }
    }
}
