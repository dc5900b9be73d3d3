/*
 * Keeps a static list of open popups. ShowPopup instantiates a Resources prefab under the screen
 * canvas, stores the callback, pushes the popup and raises the popup-opening UI event. BackPressed
 * hands the back button to the most recently shown popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.Utils
{
    public class PopupBase : RequestBaseBehaviour
    {
        private static readonly List<PopupBase> s_openPopups = new List<PopupBase>();

        protected Action<int> m_callback;
        private GameObject m_root;

        public static T ShowPopup<T>(string path, Action<int> callback = null) where T : PopupBase
        {
            Transform canvas = MonoSingleton<UI.ScreenManager>.Instance.GetCanvas().transform;
            GameObject popupObject = Instantiate(Resources.Load<GameObject>(path), canvas);
            // The component may sit on an inactive child object. m_root keeps the instantiated top
            // object so that Close destroys the whole prefab.
            T popup = popupObject.GetComponentInChildren<T>(true);
            popup.m_callback = callback;
            popup.m_root = popupObject;
            s_openPopups.Add(popup);
            UIEvents.SendPopUpOpening();
            return popup;
        }

        public static bool IsTherePopupActive()
        {
            // Destroyed popups compare equal to null under Unity's check, so they leave the list
            // here rather than in Close.
            s_openPopups.RemoveAll(p => p == null);
            return s_openPopups.Count > 0;
        }

        // The system back button reaches the topmost open popup.
        internal static void BackPressed()
        {
            if (IsTherePopupActive())
            {
                s_openPopups[s_openPopups.Count - 1].OnBackPressed();
            }
        }

        protected virtual void OnBackPressed()
        {
            Close();
        }

        protected void Close()
        {
            Destroy(m_root != null ? m_root : gameObject);
        }
    }
}
