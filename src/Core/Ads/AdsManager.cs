/*
 * Wraps the ad network for banners, interstitials and user-requested videos. The no-ads purchase
 * known to ProductManager blocks banners and interstitials, but not user-requested videos. The
 * banner request is kept in m_bannersEnabled, and a currency update hides a showing banner once
 * no-ads is owned. ShowUserRequestedAd reports each outcome through its callback, mapping the
 * network result onto VideoResult.
 */
using System;
using AdNetwork;
using Core.Events;
using Core.Utils;
using Evrario.Market;
using UnityEngine;

namespace Core.Ads
{
    public class AdsManager : MonoSingleton<AdsManager>
    {
        public enum VideoResult { Finished, Skipped, Failed, FailedNoInternet }

        /// <summary>
        /// The caller's last request; it can be true while the banner is hidden because no-ads is
        /// owned.
        /// </summary>
        private bool m_bannersEnabled;

        private static bool HasNoAds()
        {
            return MonoSingleton<ProductManager>.Instance.HasPurchasedNoAds();
        }

        protected override void Init()
        {
            CurrencyEvents.CurrencyUpdated += HandleCurrencyUpdated;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            CurrencyEvents.CurrencyUpdated -= HandleCurrencyUpdated;
        }

        private void HandleCurrencyUpdated(int value)
        {
            // Rechecks no-ads on every currency update, whatever the balance, so a shown banner
            // goes away once the purchase registers.
            if (Advertisement.bannerShown && HasNoAds())
            {
                Advertisement.ShowBanner(false);
            }
        }

        public bool AreBannerAdsEnabled()
        {
            return m_bannersEnabled;
        }

        public void EnableBannerAds(bool enable)
        {
            m_bannersEnabled = enable;
            Advertisement.ShowBanner(enable && !HasNoAds());
        }

        public bool CanShowIntersitial(string location)
        {
            return Advertisement.IsReady() && !HasNoAds();
        }

        /// <summary>
        /// Unlike interstitials, these stay available after no-ads is bought.
        /// </summary>
        public bool CanShowUserRequestedAd(string location)
        {
            return Advertisement.IsReady();
        }

        public void ShowUserRequestedAd(Action<VideoResult> callback, string location)
        {
            // Without a connection, the callback runs at once, before ad readiness is checked.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                callback(VideoResult.FailedNoInternet);
            }
            else if (!Advertisement.IsReady())
            {
                callback(VideoResult.Failed);
            }
            else
            {
                Advertisement.Show(location, result => callback(result == ShowResult.Finished ? VideoResult.Finished
                    : result == ShowResult.Skipped ? VideoResult.Skipped : VideoResult.Failed));
            }
        }

        // Returns whether an interstitial is shown; closed runs when it closes.
        public bool TryToShowInterstitial(string location, Action closed = null)
        {
            if (!CanShowIntersitial(location))
            {
                return false;
            }
            // closed runs for any show result, whether finished, skipped or failed.
            Advertisement.Show(location, result =>
            {
                if (closed != null)
                {
                    closed();
                }
            });
            return true;
        }
    }
}
