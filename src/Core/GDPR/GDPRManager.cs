/*
 * Tracks GDPR consent and reminds players who have not given it. BucketGDPR registers the agreed_
 * and time_agreed_ settings under one stored key. Consent counts as given when agreed_ is true for
 * the current GDPRData version, so a new version asks again. TryShowGDPRReminder reads the
 * reminder type from game settings and shows either a popup or a widget.
 */
using Core.Utils;
using Evrario;
using LanneVik;
using UI.Popups;

namespace Core.GDPR
{
    public class BucketGDPR : BucketBase
    {
        public override string GetBucketKey()
        {
            return "BUCKET_GDPR";
        }

        public override void AddKeys(System.Collections.Generic.Dictionary<string, BucketBase> keyBucketDict)
        {
            base.AddKeys(keyBucketDict);
            keyBucketDict.Add("agreed_", this);
            keyBucketDict.Add("time_agreed_", this);
        }
    }

    public class GDPRManager : MonoSingleton<GDPRManager>
    {
        private const string REMINDER_POPUP = "popup";
        private const string REMINDER_WIDGET = "widget";

        /// <summary>
        /// Set only once a reminder appears, so a widget that fails to show leaves the next call
        /// free to try again.
        /// </summary>
        private bool m_reminderShown;

        // This game's consent flow is the one-tap popup.
        public bool IsGDPROneTap()
        {
            return true;
        }

        public bool HasGivenConsent()
        {
            return SaveDataManager.GetBool("agreed_", MonoSingleton<Bootstrap>.Instance.GetGDPRData().version);
        }

        // Reminds a player without consent once a session, or again when forced.
        public void TryShowGDPRReminder(bool force)
        {
            if (HasGivenConsent() || (m_reminderShown && !force))
            {
                return;
            }
            GameSettings.GDPRSettings settings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings().gdpr;
            // A positive reminderAutoCloseSeconds turns on auto close with that many seconds; zero
            // or less passes false.
            bool autoClose = settings.reminderAutoCloseSeconds > 0f;
            // Any reminder type other than popup or widget shows nothing.
            if (settings.reminderType == REMINDER_POPUP)
            {
                PopupBase.ShowPopup<PopUpGDPRReminder>(PopUpGDPRReminder.PREFAB_NAME).Config(autoClose, settings.reminderAutoCloseSeconds);
                m_reminderShown = true;
            }
            else if (settings.reminderType == REMINDER_WIDGET)
            {
                GDPRReminderWidget widget = GDPRReminderWidget.Show();
                if (widget != null)
                {
                    widget.Config(autoClose, settings.reminderAutoCloseSeconds);
                    m_reminderShown = true;
                }
            }
        }
    }
}
