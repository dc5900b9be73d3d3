/*
 * Asset holding a plain array of request words, set in the editor.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/RequestList", order = 1)]
public class RequestList : ScriptableObject
{
    public string[] words;
}
