/*
 * Shows the won pack in an embedded gatcha cell with the winner's colours. When its reward
 * animation ends, it hands control back to the parent screen's CelebrationAnimFinished.
 */
using Core.Localisation;
using Core.Utils;
using DrawItServerObject;
using UnityEngine;
using UnityEngine.UI;
using Evrario.Market;

public class WordUnlockedCelebration : MonoBehaviour
{
    [SerializeField]
    private WordPackGatchaCell m_gatchaCell;
    [SerializeField]
    private WordPacksScreen m_parentScreen;

    public void Configure(string invItemCode, Color commonColor, Color rareColor)
    {
        WordPacks.Pack pack = WordsManager.Instance.GetPack(invItemCode);
        WordPackAccessor accessor = WordsManager.Instance.GetPackAccessor(pack.name);
        m_gatchaCell.Configure(invItemCode, commonColor, rareColor);
    }
    /// <summary>
    /// Meant as an animation event, and the only route here back to the parent screen.
    /// </summary>
    public void AnimEventFinishedReward()
    {
        m_parentScreen.CelebrationAnimFinished();
    }
}
