/*
 * Applies a config to the InputField: its text becomes both the starting value and the
 * placeholder, and ending an edit calls its callback. OnEndEdit fires that same event by hand with
 * a given value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EllavioDebugMenu
{
    public class EllavioDebugInputField : MonoBehaviour
    {
        public void Init(DebugInputFieldConfig config)
        {
            InputField field = GetComponent<InputField>();
            field.contentType = config.contentType;
            field.text = config.text;
            field.placeholder.GetComponent<Text>().text = config.text;
            field.onEndEdit.AddListener(value => config.onEndEdit(value));
        }

        public void OnEndEdit(string value)
        {
            GetComponent<InputField>().onEndEdit.Invoke(value);
        }
    }
}
