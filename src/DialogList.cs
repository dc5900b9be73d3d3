/*
 * Asset holding arrays of alternative dialog lines, one array per customer situation such as
 * request or success.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/Dialog", order = 1)]
public class DialogList : ScriptableObject
{
    public string[] request, notTopGuess, notGoodEnough, moreStrikesNeeded, success, offerTaken, perfectTaken;
}
