/*
 * Holds the item catalog and rarities that ProductManager passes in through SetCatalog, and
 * answers lookups by code, client ID or category with linear scans. An item is owned when its
 * INVENTORY count is above zero.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Utils;
using Evrario.Utils;
using LanneVik;

namespace Evrario.Market
{
    // The catalog comes from the server; what the player owns is kept in the local save data.
    public class InventoryItemManager : MonoSingleton<InventoryItemManager>
    {
        private List<InventoryItem> m_items = new List<InventoryItem>();
        private Dictionary<string, ItemRarity> m_rarities = new Dictionary<string, ItemRarity>();

        internal void SetCatalog(List<InventoryItem> items, Dictionary<string, ItemRarity> rarities)
        {
            m_items = items;
            m_rarities = rarities;
        }

        public InventoryItem GetInventoryItem(string code)
        {
            // Returns null for an unknown code, or before any catalog has been set.
            return m_items.Find(item => item.code == code);
        }

        public InventoryItem GetInventoryItemWithClientID(string clientID)
        {
            return m_items.Find(item => item.clientID == clientID);
        }

        public List<InventoryItem> GetInventoryItemsByCategory(string category)
        {
            return m_items.FindAll(item => item.category == category);
        }

        public ItemRarity GetInventoryItemRarietyWithID(string rarityID)
        {
            ItemRarity rarity;
            // A null id is looked up as the empty string, because Dictionary rejects null keys; a
            // miss leaves rarity at its default.
            m_rarities.TryGetValue(rarityID ?? string.Empty, out rarity);
            return rarity;
        }

        public bool GetPlayerOwnsInventoryItem(InventoryItem item)
        {
            return item != null && SaveDataManager.GetInt(EvrarioSaveDataManager.INVENTORY, item.code, 0) > 0;
        }

        public bool HasPurchasedProduct(Product product)
        {
            // True for a product listing no item codes; a code missing from the catalog gives a
            // null item, which counts as not owned.
            return product != null && product.GetInventoryItemCodes().All(code => GetPlayerOwnsInventoryItem(GetInventoryItem(code)));
        }
    }
}
