/*
 * Runs a one-tap consent popup whose visible page follows a small state machine. The states are
 * the opening page with two toggles, a learn-more page, and two confirmation stages reached when
 * the user continues without both toggles on. Toggle callbacks record the policy and data-sharing
 * choices and gate the buttons: learn-more needs the policy toggle, continue needs both. Each path
 * that settles the choice goes through OnAgreePressed, which stores the decision, reports it to
 * the server and calls ClosePopup; ClosePopup then reports the policy toggle, fires the callback
 * and closes. A separate information-sharing page overlays the state pages and has its own toggle.
 */
using System;
using System.Collections.Generic;
using Evrario;
using LanneVik;
using FenvaDex;

using UI.Popups;
using UnityEngine;
using UnityEngine.UI;


using Core.GDPR;
using Core.Localisation;


using Core.Analytics;

using Core.Utils;

namespace UI.Popups
{
    public class PopUpGDPROneTap : PopupBase
    {
        /// <summary>
        /// Location values handed to SendGDPRCompleteAnalytic, telling analytics which path
        /// finished the flow.
        /// </summary>
        const string ANALYTIC_THANKS_FOR_DOWNLOADING = "thanks_downloading";
        const string ANALYTIC_AWESOME = "awesome";
        const string ANALYTIC_CONSENT = "consent";
        const string ANALYTIC_NO_GDPR = "no_gdpr";

        public const string PREFAB_NAME = "Prefabs/Popups/PopUpGDPROneTap";

        /// <summary>
        /// The ordinals double as indices into m_pages, so the prefab's page array must follow this
        /// order: OPENING_PAGE is m_pages[0] and ARE_YOU_SURE_STAGE_2 is m_pages[3].
        /// </summary>
        private enum State
        {
            OPENING_PAGE,
            LEARN_MORE_PAGE,
            ARE_YOU_SURE_STAGE_1,
            ARE_YOU_SURE_STAGE_2
        }


        const string ANIM_TOGGLEOFF = "ToggleOff";
        const string ANIM_TOGGLEON = "ToggleOn";
        const string ANIM_ON = "On";
        const string ANIM_OFF = "Off";

        [SerializeField]
    	GDPRData m_dataLearnMore;
        [SerializeField]
        Text m_title;
        [SerializeField]
        GameObject[] m_pages;
        [Header("Page One")]
        [SerializeField]
        GDPRToggleBox m_policyToggle;
        [SerializeField]
        GDPRToggleBox m_gdprToggle;
        [SerializeField]
        Button m_letsGoButton;
        [SerializeField]
        Button m_learnMoreButton;

        [Header("Information Sharing Page")]
        [SerializeField]
        GameObject m_infoSharingPage;
        [SerializeField]
        GDPRToggleBox m_infoSettingsToggle;

        GDPRServer m_server;
        State m_currentState;
        List<GameObject> m_text = new List<GameObject>();
        bool m_policyAgreed = false;
        bool m_gdprAgreed = false;
        /// <summary>
        /// Set only by the info-sharing toggle's callback, so ClosePopup dispatches the
        /// consent-changed event only when the user actually moved that toggle.
        /// </summary>
        bool m_statusChanged = false;

        protected override void Awake()
        {
            base.Awake();

            m_server = new GDPRServer(this);

            // Both toggles start off, so both buttons start disabled, and ConfigPages then shows
            // only the opening page.
            m_currentState = State.OPENING_PAGE;

            m_policyToggle.Config(false, TextManager.Get("GDPR.OneTapPolicyToggleDesc"), OnPolicyTogglePressed);
            m_gdprToggle.Config(false, TextManager.Get("GDPR.OneTapGDPRToggleDesc"), OnGDPRTogglePressed);

            m_learnMoreButton.interactable = false;
            m_letsGoButton.interactable = false;

            ConfigPages();

        }

        /// <summary>
        /// The policy toggle alone unlocks learn-more, while the continue button also needs the
        /// data-sharing toggle, which ConfigLetsGoButton rechecks.
        /// </summary>
        void OnPolicyTogglePressed(bool status)
        {
            m_policyAgreed = status;
            m_learnMoreButton.interactable = status;
            ConfigLetsGoButton();
        }

        void ConfigLetsGoButton()
        {
            if(m_gdprAgreed && m_policyAgreed)
            {
                m_letsGoButton.interactable = true;
            }
            else
            {
                m_letsGoButton.interactable = false;
            }
        }

        void OnGDPRTogglePressed(bool status)
        {
            m_gdprAgreed = status;
            ConfigLetsGoButton();
        }

        /// <summary>
        /// The title is set here rather than in Awake, so the caller must invoke this after
        /// creating the popup; the localised title is a format string that receives the game name.
        /// </summary>
        public void Configure()
        {
            m_title.text = String.Format(TextManager.Get(m_dataLearnMore.titleKey), TextManager.Get("Generic.GameName"));

            UIEvents.SendGDPRPopupDisplayed();
        }

        public void OnLinkPressed(string link)
        {
            Application.OpenURL(link);
        }

        public void OnPrivacyPolicyPressed()
        {
            var gs = MonoSingleton<Evrario.GameSettingsManager>.Instance.GetGameSettings();
            string link = gs.gdpr.privacyPolicyLink;
            OnLinkPressed(link);
        }
        public void OnAgreeButtonPressed()
        {
            SendGDPRCompleteAnalytic(ANALYTIC_THANKS_FOR_DOWNLOADING);
                
            OnAgreePressed(true);
        }
        /// <summary>
        /// Stores the decision and its timestamp under the current data version, saves, then sends
        /// the same pair to the server. Every branch ends in ClosePopup, so callers that dispatch
        /// events after this call do so once Close has already run.
        /// </summary>
        public void OnAgreePressed(bool agreed)
        {
	        long timeOfDecision = Date.GetEpochTimeMills();
            SaveDataManager.SetBool("agreed_", m_dataLearnMore.version, agreed);
            SaveDataManager.SetLong("time_agreed_", m_dataLearnMore.version, timeOfDecision);
	        MonoSingleton<SaveDataManager>.Instance.Save();

            m_server.UpdateGDPRAgreed(m_dataLearnMore.version, agreed, timeOfDecision);


            if (agreed)
            {
                for(int i=0;i<m_text.Count;i++)
                {
                    Destroy(m_text[i].gameObject);
                }

                string revokeConsentKey;
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    revokeConsentKey = m_dataLearnMore.revokeConsentIosKey;
                }
                else
                {
                    revokeConsentKey = m_dataLearnMore.revokeConsentAndroidKey;
                }
                m_letsGoButton.gameObject.SetActive(false);
            }
            ClosePopup();

        }

        /// <summary>
        /// The callback fires before the server call. The policy status sent comes from the policy
        /// toggle whichever path closed the popup, with a fresh timestamp separate from the one
        /// OnAgreePressed recorded.
        /// </summary>
        public void ClosePopup()
        {
            UIEvents.SendGDPRPopupClosed();

            if (m_callback != null)
            {
                m_callback(0);
            }

            long timeOfDecision = Date.GetEpochTimeMills();
            m_server.UpdatePrivacyPolicyAgreed(m_dataLearnMore.privacyPolicyVersion, m_policyToggle.GetStatus(), timeOfDecision);

            if(m_statusChanged)
            {
                // accepted_int is 1 when the info-sharing toggle is on and 0 when it is off.
                Dispatcher.SendEvent(Events.GDPR_CONSENT_GENERIC_CHANGED, "accepted_int", m_infoSettingsToggle.GetStatus()?1:0);
            }

            Close();
        }

        #region Page 1 - let's go
        /// <summary>
        /// With both toggles on, agreement is stored and the popup closes before the count 2 event
        /// is sent. Otherwise the user goes to the first confirmation stage with the title hidden,
        /// and the count 1 event is sent.
        /// </summary>
        public void OnISupportThisPressed()
        {
            if(m_gdprAgreed && m_policyAgreed)
            {
                OnAgreePressed(true);
                Dispatcher.SendEvent(Events.GDPR_AWESOME, "count", 2);
                SendGDPRCompleteAnalytic(ANALYTIC_AWESOME);
            }
            else
            {
                m_currentState = State.ARE_YOU_SURE_STAGE_1;
                ConfigPages();
                m_title.gameObject.SetActive(false);
                Dispatcher.SendEvent(Events.GDPR_AWESOME, "count", 1);
            }


        }
        /// <summary>
        /// The first press moves stage 1 to stage 2, and the second stores a refusal and closes. In
        /// any other state the pages are only refreshed.
        /// </summary>
        public void OnIUnderstandPressed()
        {
            switch(m_currentState)
            {
                case State.ARE_YOU_SURE_STAGE_1:
                m_currentState = State.ARE_YOU_SURE_STAGE_2;
                break;
                case State.ARE_YOU_SURE_STAGE_2:
                OnAgreePressed(false);
                SendGDPRCompleteAnalytic(ANALYTIC_NO_GDPR);
                break;
            }
            ConfigPages();
        }
        public void OnPrivacySettingsPressed()
        {
            ShowPrivacySettings();
        }
        /// <summary>
        /// Hides every state page and the title, then shows the info page. Its toggle is
        /// reconfigured on each opening, starting from the data-sharing toggle's current value.
        /// </summary>
        void ShowPrivacySettings()
        {
            Dispatcher.SendEvent(Events.GDPR_CONSENT_GENERIC);

            m_title.gameObject.SetActive(false);
            ConfigPages(true);
            m_infoSharingPage.SetActive(true);
            m_infoSettingsToggle.Config(m_gdprToggle.GetStatus(), TextManager.Get("GDPROneTap.InfoSettingsToggle"), OnPrivacyTogglePressed);
        }
        /// <summary>
        /// Only records that a change happened; the value itself is read from the toggle when
        /// saving or closing.
        /// </summary>
        void OnPrivacyTogglePressed(bool status)
        {
            m_statusChanged = true;
        }
        public void OnFixMySettingsPressed()
        {
            ShowPrivacySettings();
        }
        /// <summary>
        /// A sharing toggle left on counts as agreement and closes the popup. Left off, the info
        /// page hides and the flow drops to the first confirmation stage.
        /// </summary>
        public void OnSavedPressed()
        {
            if(m_infoSettingsToggle.GetStatus())
            {
                OnAgreePressed(m_infoSettingsToggle.GetStatus());
                SendGDPRCompleteAnalytic(ANALYTIC_CONSENT);
            }
            else
            {
                m_infoSharingPage.SetActive(false);
                m_currentState = State.ARE_YOU_SURE_STAGE_1;
                ConfigPages();
                m_title.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// The state is unchanged here, so ConfigPages restores the page the user left; the title
        /// comes back only when that page is learn-more.
        /// </summary>
        public void OnSettingsInfoBackPressed()
        {
            if(m_currentState == State.LEARN_MORE_PAGE)
            {
                m_title.gameObject.SetActive(true);
            }
            ConfigPages();
            m_infoSharingPage.SetActive(false);
        }


        /// <summary>
        /// Overridden with an empty body, replacing whatever the base class does in OnBackPressed.
        /// </summary>
        protected override void OnBackPressed()
        {
    
        }

        public void OnConfirmPressed()
        {
           
        }
        #endregion

        

        #region Config
        /// <summary>
        /// Shows only the page whose index equals the state ordinal; for example,
        /// ARE_YOU_SURE_STAGE_1 (2) activates m_pages[2] alone. With hideOverride every page is
        /// hidden, which ShowPrivacySettings uses to clear the way for the info page.
        /// </summary>
        void ConfigPages(bool hideOverride = false)
        {
            for(int i=0;i<m_pages.Length;i++)
            {
                if(hideOverride)
                {
                    m_pages[i].SetActive(false);
                    continue;
                }
                m_pages[i].SetActive(i == (int)m_currentState);
            }
        }
        #endregion

        #region Learn More

        /// <summary>
        /// The state changes and the title is rewritten only from the opening page; from any other
        /// state the call just refreshes the pages.
        /// </summary>
        public void OnLearnMorePressed()
        {
            switch(m_currentState)
            {
                case State.OPENING_PAGE:
                m_currentState = State.LEARN_MORE_PAGE;
                m_title.text = String.Format(TextManager.Get("GDPR.OneTapLearnMoreTitle"), TextManager.Get("Generic.GameName"));
                
                Dispatcher.SendEvent(Events.GDPR_LEARN_MORE);
                break;
            }

            ConfigPages();
        }

        #endregion

        /// <summary>
        /// Every completion analytic goes through here, tagged with one of the location constants.
        /// </summary>
        void SendGDPRCompleteAnalytic(string location)
        {
            Dispatcher.SendEvent(Events.GDPR_COMPLETE, "location", location);
        }
    }
}
