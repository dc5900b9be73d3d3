/*
 * Asset that groups the customer data assets with the request level assets.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/GameConfig", order = 1)]
public class GameConfig : ScriptableObject
{
    public CustomerData[] customers;
    public RequestLevel[] levels;

}
