/*
 * Holds the starting text, content type and end-of-edit callback that EllavioDebugInputField.Init
 * applies to a debug InputField.
 */
using System;
using UnityEngine.UI;

namespace EllavioDebugMenu
{
    public class DebugInputFieldConfig
    {
        public string text;
        public InputField.ContentType contentType;
        public Action<string> onEndEdit;

        public DebugInputFieldConfig(string text, InputField.ContentType contentType, Action<string> onEndEdit)
        {
            this.text = text;
            this.contentType = contentType;
            this.onEndEdit = onEndEdit;
        }
    }
}
