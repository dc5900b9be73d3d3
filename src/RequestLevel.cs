/*
 * Asset giving a request level's reward range and its WordWeight entries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/RequestLevel", order = 1)]
public class RequestLevel : ScriptableObject
{
    public int minReward, maxReward;
    public WordWeight[] levelWords;
}
