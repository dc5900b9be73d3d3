/*
 * Shows the machine's top drawing guess as a question on screen and then announces it.
 * HandleDrawGuess stores the guess, sets the text and starts the predict animation, which later
 * calls AnimEventCheckPrediction to send the robot-says event and play a correct or plain guess
 * sound. Once a correct guess is stored, further guess lists are ignored until a new word, clear,
 * skip or ribbon clear resets both stored guesses. After game over, new guesses and announcements
 * are both suppressed.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using Core.Audio;
using Core.Utils;

public class RobotGuesser : MonoBehaviour
{
    private const string ANIM_DEFAULT = "Default";
    private const string ANIM_PREDICT = "Predict";
    public UIAnimator m_uiAnimator;
    public Ribbon m_ribbon;
    public UnityEngine.UI.Text m_guessText;
    private DrawingGuess m_machineThinksGuess;          //the guess machine wants to predict
    private DrawingGuess m_lastGuess;                   //the last guess machine has said (regardless of if it has successfuly predicted the word).
    private bool m_gameOver;
    /// <summary>
    /// Set on every accepted guess list and read later by AnimEventCheckPrediction, so the sound
    /// matches the most recently accepted top guess.
    /// </summary>
    private bool m_wasCorrectGuess;

    public void Awake()
    {
        // These are static events, so each subscription here is undone in OnDestroy to stop
        // handlers running on a destroyed object.
        GameEvents.DrawGuess += HandleDrawGuess;
        GameEvents.NextWordStarted += HandleNextWordStarted;
        GameEvents.GameOver += HandleGameOver;
        GameEvents.ClearPressed += HandleClearPressed;
        GameEvents.SkipPressed += HandleSkipPressed;
        GameEvents.ClearRibbon += HandleClearRibbon;
    }

    public void OnDestroy()
    {
        GameEvents.DrawGuess -= HandleDrawGuess;
        GameEvents.NextWordStarted -= HandleNextWordStarted;
        GameEvents.GameOver -= HandleGameOver;
        GameEvents.ClearPressed -= HandleClearPressed;
        GameEvents.SkipPressed -= HandleSkipPressed;
        GameEvents.ClearRibbon -= HandleClearRibbon;
    }

    #region Event Handlers
    private void HandleNextWordStarted()
    {
        m_machineThinksGuess = null;
        m_lastGuess = null;
        m_uiAnimator.PlayAnimation(ANIM_DEFAULT);
    }

    private void HandleClearPressed()
    {
        m_machineThinksGuess = null;
        m_lastGuess = null;
        m_uiAnimator.PlayAnimation(ANIM_DEFAULT);
    }

    private void HandleSkipPressed()
    {
        m_machineThinksGuess = null;
        m_lastGuess = null;
        m_uiAnimator.PlayAnimation(ANIM_DEFAULT);
    }

    private void HandleClearRibbon()
    {
        m_machineThinksGuess = null;
        m_lastGuess = null;
        m_uiAnimator.PlayAnimation(ANIM_DEFAULT);
    }

    void HandleGameOver()   //game has ended, robot shouldn't press anymore buttons...
    {
        m_gameOver = true;  
    }

    private void HandleDrawGuess(List<DrawingGuess> guesses)
    {
        // A stored correct guess blocks all later lists; only the first entry of a non-empty list
        // is used.
        if (!m_gameOver && m_machineThinksGuess == null && guesses != null && guesses.Count > 0)
        {
			m_wasCorrectGuess = m_ribbon.IsCorrectGuess(guesses[0].name);
			if(m_wasCorrectGuess)
			{
	            // Latches the correct guess so the null check above rejects later lists for this
	            // word.
	            m_machineThinksGuess = guesses[0];
			}

            // The text and animation change only when the top name differs from the last one
            // shown: lists topped by "cat", "cat", then "dog" show "cat?" once and then "dog?".
            if (m_lastGuess == null || m_lastGuess.name != guesses[0].name)
            {
                m_lastGuess = guesses[0];
                WordAccessor word = WordsManager.Instance.GetWordAccessor(m_lastGuess.name);
                var localizedString = Core.Localisation.TextManager.Get(word.m_localisationKey);
                m_guessText.text = localizedString + "?";
                m_uiAnimator.PlayAnimation(ANIM_PREDICT);
            }
        }
    }

    #endregion

    /// <summary>
    /// Reads m_lastGuess.name, so it must only run after HandleDrawGuess has stored a guess.
    /// </summary>
    public void AnimEventCheckPrediction()
    {
        if (!m_gameOver)
        {
            GameEvents.SendRobotSaysStarted(m_lastGuess.name);
            if(m_wasCorrectGuess)
			{
				AudioManager.Instance.PlayOneShot(AudioClips.CORRECT_ROBOT_GUESS);
			} else {
				AudioManager.Instance.PlayOneShot(AudioClips.ROBOT_GUESS);
			}
        }
    }
}
