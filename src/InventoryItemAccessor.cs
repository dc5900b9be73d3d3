/*
 * A Unity asset describing an inventory item on the client: id, localisation key, image and
 * default flag.
 */
using UnityEngine;

public class InventoryItemAccessor : ScriptableObject
{
    public string clientID;
    public string localisationKey;
    public Sprite displayImage;
    public bool isDefault;
}
