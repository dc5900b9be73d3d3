/*
 * Shows a rewarded-video button that tops the player up to the next level when they are close to
 * it but the pending award will not get them there. Config decides visibility and stores an
 * optional callback. OnPressed plays the ad, and a finished video grants the XP still required,
 * runs the callback and hides the button. A video that fails for lack of internet opens a
 * no-connection popup; skipped or other failed videos do nothing.
 */
using Core;
using Core.Ads;
using Core.Utils;
using Core.XP;
using LanneVik;
using Evrario;
using UI;
using UnityEngine;
using System;
using Core.Audio;

namespace UI
{
    public class FillXPBarButton : BaseBehaviour
    {
        public const string LOCATION_FILL_UP = "fill_xp";

        public const string AUDIO_FILL_XP = "fill_xp";

        [SerializeField]
        GameObject m_button;

        Action m_videoCallback;

        public void Config(int xpToGive, Action callBack = null)
        {
            TryShowButton(xpToGive);
            m_videoCallback = callBack;
        }

        public void OnPressed()
        {
            AudioManager.Instance.PlayOneShot(AUDIO_FILL_XP);
            SendPressedAnalytics();

            AdsManager.Instance.ShowUserRequestedAd((AdsManager.VideoResult result) =>
            {
                switch (result)
                {
                    case AdsManager.VideoResult.Finished:
                        AwardXP();
                        break;
                    case AdsManager.VideoResult.Skipped:
                        break;
                    case AdsManager.VideoResult.Failed:
                        break;
                    case AdsManager.VideoResult.FailedNoInternet:
                        PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", null);
                        break;
                    default:
                        break;
                }
            }, LOCATION_FILL_UP);
        }

        private void AwardXP()
        {
            // The amount is read when the video ends, not taken from Config, so it is whatever is
            // then needed to level up.
            int xpToGive = XPManager.Instance.GetXPRequiredToLevelUp();
            XPManager.Instance.GiveXP(xpToGive);

            if (m_videoCallback != null)
            {
                m_videoCallback();
            }

            m_button.SetActive(false);
        }

        private void SendDisplayedAnalytics()
        {
            Core.Analytics.Dispatcher.SendEvent("video_to_level_up_offered");
        }

        private void SendPressedAnalytics()
        {
            Core.Analytics.Dispatcher.SendEvent("video_to_level_up_accepted");
        }

        public void TryShowButton(int xpToGive)
        {
            GameSettings gameSettings = GameSettingsManager.Instance.GetGameSettings();
            GameSettings.XPSystemSettings xpSystemSettings = gameSettings.xpSystemSettings;

            int xpTillLevelUp = XPManager.Instance.GetXPRequiredToLevelUp();
            int xpRequired = xpSystemSettings.videoForLevelUpXPRange;

			bool willLevelUp = XPManager.Instance.WillLevelUp(xpToGive);
			bool canShowAd = AdsManager.Instance.CanShowUserRequestedAd(LOCATION_FILL_UP);
			// The XP still missing after this award is clamped at 0 and must be below
			// videoForLevelUpXPRange; with 120 to go, 100 awarded and a range of 50, this gives 20
			// < 50, so the button can show.
			bool xpDistToLevelUpIsCloseEnough = xpRequired > Mathf.Clamp(xpTillLevelUp - xpToGive, 0, float.MaxValue);
			bool hasInternet = Application.internetReachability != NetworkReachability.NotReachable;
			
			// All four conditions must hold; otherwise the button is hidden and no offered event
			// is sent.
			if (canShowAd && xpDistToLevelUpIsCloseEnough && hasInternet && !willLevelUp)
			{
				m_button.SetActive(true);
				SendDisplayedAnalytics();
			}
			else
			{
				m_button.SetActive(false);
			}
        }
    }
}
