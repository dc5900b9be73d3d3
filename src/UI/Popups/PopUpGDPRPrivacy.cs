/*
 * Shows a settings popup for changing data-sharing consent while the game is paused and muted.
 * Awake saves the current time scale and volume, zeroes both, and seeds the toggle from the stored
 * consent. Confirming with consent on commits at once; with it off, the user passes two
 * confirmation pages before a refusal is committed, and can return to the main page in between.
 * Committing saves the decision locally, sends it to the server, restores the time scale and
 * volume, and closes.
 */
using Evrario;
using UI.Popups;
using UnityEngine;

using Core.Utils;
using Core.Analytics;
using Core.GDPR;
using Core.Localisation;
using UnityEngine.UI;


using FenvaDex;

namespace UI.Popups
{
    public class PopUpGDPRPrivacy : PopupBase
    {
        public const string PREFAB_NAME = "Prefabs/Popups/PopUpGDPRPrivacy";

        /// <summary>
        /// The ordinals index m_pages, so MAIN_PAGE must be the first page in the prefab.
        /// </summary>
        enum State
        {
            MAIN_PAGE,
            ARE_YOU_SURE_STAGE_1,
            ARE_YOU_SURE_STAGE_2
        }

        [SerializeField]
        Button m_confirmButton;
        
        [SerializeField]
        GDPRToggleBox m_toggle;

        [SerializeField]
        GameObject[] m_pages;

        bool m_agreed;

        GDPRServer m_server;

        State m_currentState;

        bool m_statusChanged;

        /// <summary>
        /// Captured before pausing and restored only by the committing OnConfrimPressed overload,
        /// which is the only path here that closes the popup.
        /// </summary>
        float m_timeScaleWhenEntering;
        float m_volumeWhenEntering;

        protected override void Awake()
        {
            base.Awake();

            m_timeScaleWhenEntering = Time.timeScale;
            Time.timeScale = 0.0f;

            m_volumeWhenEntering = AudioListener.volume;
            AudioListener.volume = 0.0f;

            Dispatcher.SendEvent(Events.GDPR_CONSENT_SETTINGS);

            m_server = new GDPRServer(this);

            // Because the toggle starts at the stored consent, confirming without touching it
            // keeps the choice but still saves a new timestamp.
            m_agreed = MonoSingleton<GDPRManager>.Instance.HasGivenConsent();
            m_toggle.Config(m_agreed, TextManager.Get("GDPROneTap.InfoSettingsToggle"), OnTogglePressed);

            m_currentState = State.MAIN_PAGE;
        }

        void OnTogglePressed(bool status)
        {
            m_agreed = status;  
            m_statusChanged = true;         
        }

        public void OnConfrimPressed()
        {
            if(m_agreed)
            {                
                OnConfrimPressed(true);
            }else
            {
                m_currentState = State.ARE_YOU_SURE_STAGE_1;
                ConfigPages();
            }
        }

        /// <summary>
        /// The version comes from the bootstrap's GDPR data. The settings-changed event fires only
        /// if the toggle was pressed at least once.
        /// </summary>
        void OnConfrimPressed(bool agreed)
        {
            var gd = MonoSingleton<Core.Bootstrap>.Instance.GetGDPRData();

	        long timeOfDecision = Date.GetEpochTimeMills();
            SaveDataManager.SetBool("agreed_", gd.version, agreed);
            SaveDataManager.SetLong("time_agreed_", gd.version, timeOfDecision);
	        MonoSingleton<SaveDataManager>.Instance.Save();

            m_server.UpdateGDPRAgreed(gd.version, agreed, timeOfDecision);

            if(m_statusChanged)
            {
                Dispatcher.SendEvent(Events.GDPR_CONSENT_SETTINGS_CHANGED, "accepted_int", m_agreed?1:0);
            }

            Time.timeScale = m_timeScaleWhenEntering;
            AudioListener.volume = m_volumeWhenEntering;
            Close();
        }

        /// <summary>
        /// Activates only the page matching the state; for example, ARE_YOU_SURE_STAGE_1 shows
        /// m_pages[1].
        /// </summary>
        void ConfigPages(bool hideOverride = false)
        {
            for(int i=0;i<m_pages.Length;i++)
            {
                m_pages[i].SetActive(i == (int)m_currentState);
            }
        }

        public void OnFixMySettingsPressed()
        {
            m_currentState = State.MAIN_PAGE;
            ConfigPages();
        }

        /// <summary>
        /// In MAIN_PAGE a press does nothing, since neither case matches.
        /// </summary>
        public void OnIUnderStandPressed()
        {
            switch(m_currentState)
            {
                case State.ARE_YOU_SURE_STAGE_1:
                m_currentState = State.ARE_YOU_SURE_STAGE_2;
                ConfigPages();
                break;
                case State.ARE_YOU_SURE_STAGE_2:
                OnConfrimPressed(false);
                break;
            }
        }



        public void OnPrivacyPolicyPressed()
        {
            var gs = MonoSingleton<Evrario.GameSettingsManager>.Instance.GetGameSettings();
            string link = gs.gdpr.privacyPolicyLink;
            OnLinkPressed(link);
        }
        public void OnLinkPressed(string link)
        {
            Application.OpenURL(link);
        }


    }
}
