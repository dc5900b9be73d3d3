/*
 * Holds a single float weight for an item rarity.
 */
namespace LanneVik
{
    public class ItemRarity
    {
        public float weight;
    }
}
