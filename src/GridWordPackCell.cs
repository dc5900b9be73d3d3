/*
 * Shows one word pack's icon in a grid and plays an active or locked animation depending on
 * whether the player owns the pack's inventory item.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;
using LanneVik;
using static DrawItServerObject.WordPacks;
using Core.Utils;
using Evrario.Market;

public class GridWordPackCell : MonoBehaviour {

    private const string ANIM_GRIDCELLICON_ACTIVE = "GridCellIcon-Active";
    private const string ANIM_GRIDCELLICON_LOCKED = "GridCellIcon-Locked";

    [SerializeField]
    private RawImage m_iconImage;
    [SerializeField]
    private UIAnimator m_animator;

    private InventoryItem m_packInvItem;

    /// <summary>
    /// Must run before Refresh, since Setup reads the stored item.
    /// </summary>
    public void Config(InventoryItem packInvItem) {
        m_packInvItem = packInvItem;

        Setup();
    }

    public void Refresh() {
        Setup();
    }

    private void Setup() {
        // The pack is found by the item's code and its accessor by the pack's name, so both
        // lookups must succeed before the icon is set.
        Pack pack = WordsManager.Instance.GetPack(m_packInvItem.code);
        WordPackAccessor packAccessor = WordsManager.Instance.GetPackAccessor(pack.name);

        m_iconImage.texture = packAccessor.displayTexture;

        if (InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(m_packInvItem)) {
            m_animator.PlayAnimation(ANIM_GRIDCELLICON_ACTIVE);
        }
        else {
            m_animator.PlayAnimation(ANIM_GRIDCELLICON_LOCKED);
        }
    }
}
