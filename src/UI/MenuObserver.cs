/*
 * Singleton that remembers the current screen id and logs each fired trigger with its value and
 * that screen.
 */
using Core.Utils;
using UnityEngine;

namespace UI
{
    public class MenuObserver : MonoSingleton<MenuObserver>
    {
        public enum Triggers
        {
            COMPLETED_CHALLENGE
        }

        private ScreenID m_currentScreen;

        public void SetCurrentScreen(ScreenID screenID)
        {
            m_currentScreen = screenID;
        }

        public void FireTrigger(Triggers trigger, int value)
        {
            Debug.Log("[MenuObserver] " + trigger + " " + value + " on " + m_currentScreen);
        }
    }
}
