/*
 * Fills one share cell with optional screenshot, character images, names and score, and passes
 * taps back to the owning popup by index. The popup can also ask for the sub-rectangle of the cell
 * that it wants to render.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareCell : Core.Utils.BaseBehaviour
{
	[SerializeField] private RawImage m_screenshotRawImage;
	[SerializeField] private RawImage m_characterRawImage;
	[SerializeField] private RawImage m_unlockedCharacterRawImage;
	[SerializeField] private Text m_nameText;
	[SerializeField] private Text m_unlockedNameText;
	[SerializeField] private Text m_scoreText;
	[SerializeField] private RectTransform m_cellToGrabAndSend;

	private PopupShareMoment m_popup;
	private int m_index;

	/// <summary>
	/// Each field is set only when both the UI reference and the value are non-null, so a cell
	/// prefab without some element, or a null value, keeps what the prefab already shows. The score
	/// is always written when its text exists.
	/// </summary>
	public void Init(PopupShareMoment popup, int index, Texture2D screenShotTexture, Texture2D characterImage, Texture2D unlockedCharacterImage, string characterName, string unlockedCharacterName, int score, string shareLink){

		m_popup = popup;

		if (m_screenshotRawImage != null && screenShotTexture != null) {
			m_screenshotRawImage.texture = screenShotTexture;
		}
		if (m_characterRawImage != null && characterImage != null) {
			m_characterRawImage.texture = characterImage;
		}
		if (m_unlockedCharacterRawImage != null && unlockedCharacterImage != null) {
			m_unlockedCharacterRawImage.texture = unlockedCharacterImage;
		}
		if (m_nameText != null && characterName != null) {
			m_nameText.text = characterName;
		}
		if (m_unlockedNameText != null && unlockedCharacterName != null) {
			m_unlockedNameText.text = unlockedCharacterName;
		}
		if (m_scoreText != null) {
			m_scoreText.text = score.ToString ();
		}
		m_index = index;
	}	

	/// <summary>
	/// Relies on Init having stored the popup and the index; PopupShareMoment then decides what the
	/// index means.
	/// </summary>
	public void PressedShare(){
		m_popup.PressedCell (m_index);
	}

	/// <summary>
	/// Returns the serialized rect chosen in the prefab, which may be only part of the cell.
	/// </summary>
	public RectTransform PartOfCellToBeRendered(){
		return m_cellToGrabAndSend;
	}
}
