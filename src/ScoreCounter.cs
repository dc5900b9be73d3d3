/*
 * Holds one integer score and shows it in two texts. The target text changes at once, while the
 * current text changes only when the point animation calls AnimChangeNumber, so the visible number
 * updates in step with the animation. Awake also hides a score pill when game settings turn AI
 * scores off.
 */
using Core.Utils;
using UI;
using UnityEngine;

/// <summary>
/// Class that determines the score counter;
/// </summary>
public class ScoreCounter : MonoBehaviour
{
    private const string ANIM_OPPONENTPOINT = "OpponentPoint";
    private const string ANIM_POINT = "Point";
    private const string ANIM_DEFAULT = "Default";
    /// <summary>
    /// The score number text.
    /// </summary>
    public UnityEngine.UI.Text m_currentScoreText;
    public UnityEngine.UI.Text m_toScoreText;
    public UIAnimator m_uiAnimator;
    public GameObject m_scorePillToHide;
    /// <summary>
    /// The score count.
    /// </summary>
    private int m_currentScore;

    #region methods
    protected void Awake()
    {
        //initialize the score to 0
        m_currentScoreText.text = "0";
        m_toScoreText.text = "0";
        
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // A null pill reference is allowed and simply leaves nothing hidden.
        if(m_scorePillToHide != null && !gameSettings.gameplay.showAIScores)
        {
            m_scorePillToHide.SetActive(false);
        }
    }

    public void GiveScore()
    {
        m_currentScore++;
        m_toScoreText.text = m_currentScore.ToString();
        m_uiAnimator.PlayAnimation(ANIM_OPPONENTPOINT);
    }

    /// <summary>
    /// Increments the same counter as GiveScore; only the animation played differs.
    /// </summary>
    public void GiveScorePlayer()
    {
        m_currentScore++;
        m_toScoreText.text = m_currentScore.ToString();
        m_uiAnimator.PlayAnimation(ANIM_POINT);
    }

    /// <summary>
    /// Meant as an animation event, copying the already incremented score into the visible text.
    /// </summary>
    public void AnimChangeNumber()
    {
        m_currentScoreText.text = m_currentScore.ToString();
    }
    public int GetScore()
    {
        return m_currentScore;
    }

    #endregion methods

}
