/*
 * Downloads asset bundles over HTTP and caches the pending download task and the loaded bundle per
 * URL. It then hands the named asset from a bundle to a success or failure callback. FetchAsset
 * starts a download only when none is recorded for the URL. A coroutine then polls until that
 * download or the timeout finishes. DeleteAssetBundle unloads and forgets a URL, so the next fetch
 * downloads it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Core.Utils;
using Evrario;
using UnityEngine;

namespace Core.AssetDownload
{
    // A download that outlasts its fetch's timeout reports failure but goes on, so a later fetch finds it.
    public class AssetDownloadManager : MonoSingleton<AssetDownloadManager>
    {
        private static readonly HttpClient s_client = new HttpClient();

        /// <summary>
        /// Keyed by the caller's URL, not the rewritten download URL; a faulted or cancelled
        /// download is removed so the next fetch retries.
        /// </summary>
        private readonly Dictionary<string, Task<byte[]>> m_downloads = new Dictionary<string, Task<byte[]>>();
        private readonly Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();

        public void FetchAsset(string url, string assetType, float timeout, string assetName, Action<string, UnityEngine.Object> success, Action<string> failure, AssetBundleLoadingMode mode)
        {
            if (!m_downloads.ContainsKey(url))
            {
                Debug.Log("[AssetDownload] downloading " + url);
                // Several fetches for one URL share this task, each waiting with its own timeout.
                m_downloads[url] = s_client.GetByteArrayAsync(GetDownloadURL(url));
            }
            StartCoroutine(Fetch(url, timeout, assetName, success, failure));
        }

        public void DeleteAssetBundle(string url, AssetBundleLoadingMode mode)
        {
            AssetBundle bundle;
            if (m_bundles.TryGetValue(url, out bundle) && bundle != null)
            {
                // Unload(true) also destroys objects already loaded from the bundle.
                bundle.Unload(true);
            }
            m_bundles.Remove(url);
            m_downloads.Remove(url);
        }

        private IEnumerator Fetch(string url, float timeout, string assetName, Action<string, UnityEngine.Object> success, Action<string> failure)
        {
            Task<byte[]> download = m_downloads[url];
            Task wait = Task.WhenAny(download, Task.Delay(TimeSpan.FromSeconds(timeout)));
            // Polls once per frame, since the coroutine cannot await the task.
            while (!wait.IsCompleted)
            {
                yield return null;
            }
            AssetBundle bundle = null;
            // A later fetch for the same URL reuses the bundle already loaded instead of loading
            // it from memory again.
            if (download.Status == TaskStatus.RanToCompletion && !m_bundles.TryGetValue(url, out bundle))
            {
                bundle = m_bundles[url] = AssetBundle.LoadFromMemory(download.Result);
            }
            else if (download.IsFaulted || download.IsCanceled)
            {
                m_downloads.Remove(url);
            }
            UnityEngine.Object asset = bundle != null ? bundle.LoadAsset(assetName) : null;
            if (asset != null)
            {
                success(url, asset);
            }
            else
            {
                Debug.Log("[AssetDownload] failed " + url);
                failure(url);
            }
        }

        private static string GetDownloadURL(string url)
        {
            ServerSettings settings = Resources.Load<ServerSettings>("ServerSettings");
            // Rewrites URLs that start with remoteAssetHost so they start with assetBaseURL
            // instead, keeping the rest of the path; other URLs pass through unchanged.
            if (settings != null && url.StartsWith(settings.remoteAssetHost, StringComparison.Ordinal))
            {
                return settings.assetBaseURL + url.Substring(settings.remoteAssetHost.Length);
            }
            return url;
        }
    }
}
