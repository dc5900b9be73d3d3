/*
 * A word asset, created from the editor, that pairs a word ID with its localisation key.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Word/Word")]
public class WordAccessor : ScriptableObject
{
    public string m_wordID;
    public string m_localisationKey;
}
