/*
 * Asset holding an array of level-up costs, one integer per entry.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/LevelUpCost", order = 1)]
public class LevelUpCost : ScriptableObject
{
    public int[] cost;
}
