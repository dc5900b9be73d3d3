/*
 * Plain data for an inventory item: code, client id, category and rarity id strings.
 */
namespace LanneVik
{
    public class InventoryItem
    {
        public string code;
        public string clientID;
        public string category;
        public string itemRarityID;
    }
}
