/*
 * Shows a reminder popup that can close itself after a delay and can hand off to the privacy
 * settings popup. Config reports an analytic and, when asked, starts a coroutine that waits and
 * then calls ClosePopup. ClosePopup is the single close path: it stops that coroutine, fires the
 * callback and closes.
 */
using System.Collections;
using System.Collections.Generic;
using UI.Popups;
using UnityEngine;

using Core.Utils;


using Core.Analytics;

namespace UI.Popups
{

    public class PopUpGDPRReminder : PopupBase
    {

        const string ANALYTIC_POP_UP = "popup";
        public const string PREFAB_NAME = "Prefabs/Popups/PopUpGDPRReminder";


        Coroutine m_autoCloseCoroutine;
        float m_closeTime;

        public void Config(bool autoClose, float autoCloseTime)
        {
            Dispatcher.SendEvent(Events.GDPR_INTERRUPTING_POPUP, "name", ANALYTIC_POP_UP);

            m_closeTime = autoCloseTime;
            if(autoClose)
            {
                m_autoCloseCoroutine = StartCoroutine(AutoCloseAfterDelay());
            }
        }

        IEnumerator AutoCloseAfterDelay()
        {
            yield return new WaitForSeconds(m_closeTime);
            ClosePopup();        
        }
        

        public void ClosePopup()
        {

            // Stopping and clearing the coroutine first keeps a manual close from being followed
            // by the timed one.
            if(m_autoCloseCoroutine != null)
            {
                StopCoroutine(m_autoCloseCoroutine);
                m_autoCloseCoroutine = null;
            }

            if(m_callback != null)
            {
                m_callback(0);
            }

            Close();
        }
        public void OnPrivacyButtonPressed()
        {
            // The privacy popup opens, with no callback, before this reminder closes.
            PopUpGDPRPrivacy.ShowPopup<PopUpGDPRPrivacy>(PopUpGDPRPrivacy.PREFAB_NAME, null);
            ClosePopup();
        }

        protected override void OnBackPressed()
        {
            
        }
    }
}
