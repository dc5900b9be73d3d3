/*
 * Holds the label, click action and colours that EllavioDebugButton.Init applies to a new debug
 * button; the constructor only copies its four arguments.
 */
using System;
using UnityEngine;

namespace EllavioDebugMenu
{
    public class DebugButtonConfig
    {
        public string text;
        public Action action;
        public Color buttonColor;
        public Color textColor;

        public DebugButtonConfig(string text, Action action, Color buttonColor, Color textColor)
        {
            this.text = text;
            this.action = action;
            this.buttonColor = buttonColor;
            this.textColor = textColor;
        }
    }
}
