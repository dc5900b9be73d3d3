/*
 * Base for debug pages: Start calls three empty virtual hooks in order (buttons, text strings,
 * then input fields), which subclasses override to add controls. The create helpers build a child
 * under the page, add the behaviour and run its Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EllavioDebugMenu
{
    public class EllavioDebugPage : MonoBehaviour
    {
        private void Start()
        {
            AddFunctionButtonsToList();
            AddTextStringsToList();
            AddInputFieldsToList();
        }

        protected EllavioDebugButton CreateButton(DebugButtonConfig config)
        {
            EllavioDebugButton button = CreateChild<EllavioDebugButton>("DebugButton", typeof(Image), typeof(Button));
            button.Init(config);
            return button;
        }

        protected EllavioDebugInputField CreateInputFields(DebugInputFieldConfig config)
        {
            EllavioDebugInputField field = CreateChild<EllavioDebugInputField>("DebugInputField", typeof(InputField));
            field.Init(config);
            return field;
        }

        private T CreateChild<T>(string name, params System.Type[] components) where T : Component
        {
            GameObject child = new GameObject(name, components);
            child.transform.SetParent(transform, false);
            // The UI component types are added when the GameObject is made, so the Image, Button
            // or InputField already exist when the added behaviour's Init looks them up with
            // GetComponent.
            return child.AddComponent<T>();
        }

        protected virtual void AddFunctionButtonsToList()
        {
        }

        protected virtual void AddTextStringsToList()
        {
        }

        protected virtual void AddInputFieldsToList()
        {
        }
    }
}
