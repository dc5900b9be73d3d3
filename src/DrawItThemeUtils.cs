/*
 * Finds the active character theme in the inventory's characters category, reports whether a
 * character is unlocked, and equips one through the theme manager, announcing it with a UI event.
 */
using Core.Utils;
using Evrario.Market;
using LanneVik;

public class DrawItThemeUtils : MonoSingleton<DrawItThemeUtils>
{
    private const string CHARACTERS = "characters";

    public CharacterThemeAccessor GetCurrentlyEquippedCharacter()
    {
        // This is the fallback when nothing is equipped: the last default-flagged character seen
        // in the scan.
        CharacterThemeAccessor defaultCharacter = null;
        foreach (InventoryItem item in InventoryItemManager.Instance.GetInventoryItemsByCategory(CHARACTERS))
        {
            CharacterThemeAccessor character = InventoryItemThemeManager.Instance.GetItemInformation(item) as CharacterThemeAccessor;
            if (character == null)
            {
                continue;
            }
            if (InventoryItemThemeManager.Instance.IsItemEquipped(item))
            {
                return character;
            }
            if (character.isDefault)
            {
                defaultCharacter = character;
            }
        }
        return defaultCharacter;
    }

    public bool IsItemEquipped(CharacterThemeAccessor character)
    {
        // Compares against the resolved current character, so the default character counts as
        // equipped when no other is.
        return GetCurrentlyEquippedCharacter() == character;
    }

    public bool IsItemUnlocked(CharacterThemeAccessor character)
    {
        // Default characters count as unlocked even when the player owns no inventory item for
        // them.
        return character.isDefault || InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(GetItem(character));
    }

    public void EquipItem(CharacterThemeAccessor character)
    {
        InventoryItemThemeManager.Instance.EquipItem(GetItem(character));
        UIEvents.SendItemEquipped(character);
    }

    private static InventoryItem GetItem(CharacterThemeAccessor character)
    {
        return InventoryItemManager.Instance.GetInventoryItemWithClientID(character.clientID);
    }
}
