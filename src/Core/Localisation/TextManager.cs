/*
 * Looks up display text by key in the English localisation JSON, loaded from Resources on first
 * use. An absent file, key or value returns the key itself, and a null key returns null.
 */
using System.Collections;
using Core.Utils;
using UnityEngine;

namespace Core.Localisation
{
    public static class TextManager
    {
        private static Hashtable s_texts;

        public static string Get(string key)
        {
            if (s_texts == null)
            {
                TextAsset english = Resources.Load<TextAsset>("Localisation/English");
                s_texts = english != null ? JSON.JsonDecode(english.text) as Hashtable : null;
            }
            string text = s_texts != null && key != null ? s_texts[key] as string : null;
            return text ?? key;
        }
    }
}
