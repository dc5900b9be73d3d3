// Stand-in for the ad network SDK: ready while online and idle, an ad plays for one second of game time, banners keep a shown flag.
using System;
using System.Collections;
using UnityEngine;

namespace AdNetwork
{
    public enum ShowResult { Finished, Skipped, Failed }

    public class Advertisement : MonoBehaviour
    {
        private static Advertisement s_player;

        private Action<ShowResult> m_callback;

        public static bool bannerShown { get; private set; }

        public static bool isShowing { get { return s_player != null && s_player.m_callback != null; } }

        public static bool IsReady()
        {
            return Application.internetReachability != NetworkReachability.NotReachable && !isShowing;
        }

        public static void Show(string placement, Action<ShowResult> callback)
        {
            if (s_player == null)
            {
                s_player = new GameObject("Advertisement").AddComponent<Advertisement>();
            }
            Debug.Log("[Ads] showing ad at " + placement);
            s_player.m_callback = callback;
            s_player.StartCoroutine(s_player.Play());
        }

        public static void ShowBanner(bool shown)
        {
            if (bannerShown != shown)
            {
                Debug.Log("[Ads] banner " + (shown ? "shown" : "hidden"));
            }
            bannerShown = shown;
        }

        /// <summary>
        /// This stub always reports Finished after one real-time second, and never Skipped or
        /// Failed, the other outcomes its ShowResult enum lists.
        /// </summary>
        private IEnumerator Play()
        {
            yield return new WaitForSecondsRealtime(1f);
            Action<ShowResult> callback = m_callback;
            m_callback = null;
            Debug.Log("[Ads] ad closed: " + ShowResult.Finished);
            callback(ShowResult.Finished);
        }
    }
}
