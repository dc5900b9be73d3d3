/*
 * Debug button behaviour: Init tints the Image, adds a child Text with the config's label and
 * colour, and routes the Button's click to the config action. Call Init before SetButtonText or
 * any click, since both use what it sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EllavioDebugMenu
{
    public class EllavioDebugButton : MonoBehaviour
    {
        private Text m_text;
        private Action m_action;

        public void Init(DebugButtonConfig config)
        {
            m_action = config.action;
            GetComponent<Image>().color = config.buttonColor;
            m_text = new GameObject("Text", typeof(Text)).GetComponent<Text>();
            m_text.transform.SetParent(transform, false);
            m_text.color = config.textColor;
            SetButtonText(config.text);
            GetComponent<Button>().onClick.AddListener(OnPressed);
        }

        public void SetButtonText(string text)
        {
            m_text.text = text;
        }

        public void OnPressed()
        {
            m_action();
        }
    }
}
