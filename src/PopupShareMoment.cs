/*
 * Popup that fills each share cell with the equipped character's name and portrait and the
 * player's score. Pressing a cell renders that cell's part into a 512-pixel square texture.
 */
using Core.Localisation;
using Core.Utils;
using UnityEngine;

public class PopupShareMoment : PopupBase
{
    private const int SHARE_IMAGE_SIZE = 512;

    [SerializeField] private ShareCell[] m_cells;
    [SerializeField] private RenderTextureRig m_renderTextureRig;

    protected override void Start()
    {
        base.Start();
        CharacterThemeAccessor character = MonoSingleton<DrawItThemeUtils>.Instance.GetCurrentlyEquippedCharacter();
        // With no equipped character, or one without a portrait sprite, the cells get a null name
        // or portrait.
        string name = character != null ? TextManager.Get(character.localisationKey) : null;
        Texture2D portrait = character != null && character.m_characterPortrait ? character.m_characterPortrait.texture : null;
        for (int i = 0; i < m_cells.Length; i++)
        {
            m_cells[i].Init(this, i, null, portrait, null, name, null, GameScores.playerScore, null);
        }
    }

    public void PressedCell(int index)
    {
        // The rig is re-initialised on every press so it renders the pressed cell's part.
        m_renderTextureRig.Init(m_cells[index].PartOfCellToBeRendered().gameObject, SHARE_IMAGE_SIZE, SHARE_IMAGE_SIZE);
        Texture2D image = m_renderTextureRig.Render();
        Debug.Log("[Share] sharing a " + image.width + "x" + image.height + " image of moment " + index);
    }
}
