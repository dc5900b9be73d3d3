/*
 * Fills one gatcha carousel cell from an inventory item code. It finds the word pack, takes its
 * texture and localized name from the pack accessor, and then picks special or standard
 * decorations and a background colour from the item's rarity.
 */
using Core.Localisation;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class WordPackGatchaCell : MonoBehaviour
{
    [SerializeField]
    private RawImage m_rawImagePack;
    [SerializeField]
    private Text m_namePack;
    [SerializeField]
    private Image m_backgroundImage;
    [SerializeField]
    private GameObject[] m_standardObjects;
    [SerializeField]
    private GameObject[] m_specialObjects;

    public void Configure(string invItemCode, Color commonColor, Color rareColor)
    {
        DrawItServerObject.WordPacks.Pack pack = WordsManager.Instance.GetPack(invItemCode);
        WordPackAccessor accessor = WordsManager.Instance.GetPackAccessor(pack.name);
        m_rawImagePack.texture = accessor.displayTexture;
        // Resizes the image to the texture's own size, so different pack art keeps its
        // proportions.
        m_rawImagePack.SetNativeSize();
        m_namePack.text = TextManager.Get(accessor.localeKey);
        var invItem = Evrario.Market.InventoryItemManager.Instance.GetInventoryItem(invItemCode);
        // Only the special rarity gets the rare look; every other rarity, common included, uses
        // the standard objects and commonColor.
        if (invItem.itemRarityID == "drawit_item_rarity_special_pack")
        {
            ChangeGameObjectActiveStates(m_standardObjects, false);
            ChangeGameObjectActiveStates(m_specialObjects, true);
            m_backgroundImage.color = rareColor;
        }
        else
        {
            ChangeGameObjectActiveStates(m_standardObjects, true);
            ChangeGameObjectActiveStates(m_specialObjects, false);
            m_backgroundImage.color = commonColor;
        }
    }

    private void ChangeGameObjectActiveStates(GameObject[] gameObjects, bool active)
    {
        foreach(var gameObject in gameObjects)
        {
            gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Lets callers reuse the colour this cell was given, which may be a random common colour.
    /// </summary>
    public Color GetBackgroundColor()
    {
        return m_backgroundImage.color;
    }
}
