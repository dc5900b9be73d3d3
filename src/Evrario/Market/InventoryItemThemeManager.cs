/*
 * Maps items to InventoryItemAccessor assets loaded from Resources/Themes, keyed by client ID, and
 * tracks the equipped item of each category through EQUIPPED save flags. EquipItem writes 0 for
 * every catalog item of the category except the chosen one, then saves.
 */
using System.Collections.Generic;
using Core.Utils;
using Evrario.Utils;
using LanneVik;
using UnityEngine;

namespace Evrario.Market
{
    // Equipped items are saved per item code, one per category.
    public class InventoryItemThemeManager : MonoSingleton<InventoryItemThemeManager>
    {
        private Dictionary<string, InventoryItemAccessor> m_accessors;

        public InventoryItemAccessor GetItemInformation(InventoryItem item)
        {
            return item == null ? null : GetItemInformation(item.clientID);
        }

        public InventoryItemAccessor GetItemInformation(string clientID)
        {
            // The accessors are loaded once, on the first lookup; a later asset with the same
            // clientID replaces an earlier one.
            if (m_accessors == null)
            {
                m_accessors = new Dictionary<string, InventoryItemAccessor>();
                foreach (InventoryItemAccessor accessor in Resources.LoadAll<InventoryItemAccessor>("Themes"))
                {
                    m_accessors[accessor.clientID] = accessor;
                }
            }
            InventoryItemAccessor info;
            m_accessors.TryGetValue(clientID ?? string.Empty, out info);
            return info;
        }

        public void EquipItem(InventoryItem item)
        {
            foreach (InventoryItem other in InventoryItemManager.Instance.GetInventoryItemsByCategory(item.category))
            {
                SaveDataManager.SetInt(EvrarioSaveDataManager.EQUIPPED, other.code, other.code == item.code ? 1 : 0);
            }
            SaveDataManager.Instance.Save();
        }

        public bool IsItemEquipped(InventoryItem item)
        {
            return SaveDataManager.GetInt(EvrarioSaveDataManager.EQUIPPED, item.code, 0) == 1;
        }

        public bool IsDataForCategory(InventoryItem item)
        {
            // True when any catalog item in the item's category is equipped; ProductManager uses
            // this to equip a starting item only when its category has none yet.
            return InventoryItemManager.Instance.GetInventoryItemsByCategory(item.category).Exists(IsItemEquipped);
        }
    }
}
