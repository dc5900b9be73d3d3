/*
 * Debug page that toggles a shared static flag and stores a comma-separated word list in
 * PlayerPrefs as JSON, so other code can read it through the static members GetWordArrayForDebug
 * and m_debugStringEnabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using EllavioDebugMenu;

public class DrawItWordsDebugPage : EllavioDebugPage
{
    public class StringDebugData
    {
        public string[] words;
    }
    /// <summary>
    /// DEBUG_WORDS: Array of strings with the words that you wish to to debug through.
    /// </summary>
    static public string DEBUG_WORDS = "DEBUG_WORDS";
    private EllavioDebugButton aiLevelButton;
    private List<EllavioDebugButton> aiLevelButtons = new List<EllavioDebugButton>();
    private EllavioDebugInputField m_stringField;
    /// <summary>
    /// Static, so its value outlives this page and can be read without an instance; it starts false
    /// to match the button's first label.
    /// </summary>
    static public bool m_debugStringEnabled = false;
    private EllavioDebugButton enabledButton;

    protected override void AddFunctionButtonsToList()
    {
        enabledButton = CreateButton(new DebugButtonConfig("Enabled: false", Enabled, Color.white, Color.black));
    }

    void Enabled()
    {
        m_debugStringEnabled = !m_debugStringEnabled;
        enabledButton.SetButtonText("Enabled: " + m_debugStringEnabled);
    }

    protected override void AddTextStringsToList()
    {
    }

    void OnWordPackpressed()
    {
    }
    protected override void AddInputFieldsToList()
    {
        string[] words = GetWordArrayForDebug();
        string wordListAsString = string.Empty;
        if (words != null)
        {
            wordListAsString = GetStringListAsString(words);
        }
        // The field starts with the saved words joined by commas, or empty when nothing is saved.
        m_stringField = CreateInputFields(new DebugInputFieldConfig(wordListAsString, InputField.ContentType.Standard, WordPageField));
    }

    void WordPageField(string value)
    {
        // Splits on commas and trims spaces, so "cat, dog" is stored as ["cat","dog"].
        string[] words = value.Split(',').Select(str => str.Trim()).ToArray();
        StringDebugData debugWords = new StringDebugData();
        debugWords.words = words;
        // The whole list is saved as a JSON object with a words field under the DEBUG_WORDS key,
        // replacing any earlier list.
        PlayerPrefs.SetString(DEBUG_WORDS, JsonUtility.ToJson(debugWords));
        m_stringField.GetComponent<InputField>().placeholder.GetComponent<Text>().text = GetStringListAsString(words);
        m_stringField.GetComponent<InputField>().text = GetStringListAsString(words);
    }

    public static string[] GetWordArrayForDebug()
    {
        // Returns null when nothing has been saved yet.
        string data = PlayerPrefs.GetString(DEBUG_WORDS);
        if (!string.IsNullOrEmpty(data))
        {
            StringDebugData stringData = new StringDebugData();
            stringData = JsonUtility.FromJson<StringDebugData>(data);
            return stringData.words;
        }

        return null;
    }

    private string GetStringListAsString(string[] list)
    {
        string returnString = string.Empty;
        foreach (string word in list)
        {
            returnString = returnString + word + ",";
        }
        // Removes the trailing comma left by the loop, so ["cat","dog"] builds "cat,dog," and
        // returns "cat,dog".
        returnString = returnString.Remove(returnString.Length - 1,1);
        return returnString;
    }
}
