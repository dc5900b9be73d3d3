/*
 * An inventory item asset, created from the editor's Theme menu, that adds a character theme's
 * pencil and stroke prefabs along with its portrait, talk, unlock, thumbnail and pencil sprites.
 */
using Evrario.Market;
using UnityEngine;

[CreateAssetMenu(menuName = "Theme/Character Theme")]
public class CharacterThemeAccessor : InventoryItemAccessor
{
    // character theme specific

    public GameObject m_prefabPencil;
    public GameObject m_prefabStroke;

    public Sprite m_characterPortrait;
    public Sprite m_characterTalk;
    public Sprite m_characterUnlock;
    public Sprite m_characterThumbBig;
    public Sprite m_characterThumbSmall;
    public Sprite m_spritePencil;
}
