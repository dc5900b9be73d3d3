/*
 * Shows the current word, or pair of words, to draw on a ribbon, and checks each guess from the
 * RobotSays event against it. Animation methods move the ribbon through its in, success, skipped
 * and tutorial states, and also call back into the public AnimEvent methods. Those methods open
 * guessing and advance the word index. Guesses count only between AnimEventGameStart or
 * AnimEventCanDrawAgain and the next correct guess. SetTutorial has to run before Start to change
 * which intro plays.
 */
using Core.Audio;
using Core.Localisation;
using Core.Utils;
using UI;
using UnityEngine;
using UnityEngine.UI;

using DrawItServerObject;

public class Ribbon : MonoBehaviour
{
    /// <summary>
    /// Animator state names. The Single variants are used in one-word mode and the Tutorial
    /// variants after SetTutorial.
    /// </summary>
    const string ANIM_RIBBONIIN = "RibbonIIn";
    const string ANIM_RIBBONSUCCESS = "RibbonSuccess";
    const string ANIM_RIBBONSKIPPED = "RibbonSkipped";
    const string ANIM_RIBBONLOOP = "RibbonLoop";

    const string ANIM_RIBBONINSINGLE = "RibbonInSingle";
    const string ANIM_RIBBONSUCCESSSINGLE = "RibbonSuccessSingle";
    const string ANIM_RIBBONSKIPPEDSINGLE = "RibbonSkippedSingle";
	const string ANIM_DEFAULT = "Default";
    const string ANIM_RIBBONLOOPSINGLE = "RibbonLoopSingle";
    const string ANIM_RIBBONTUTORIALSUCCESSSINGLE = "RibbonTutorialSuccessSingle";

	const string ANIM_RIBBONSUCCESSTUTORIAL = "RibbonSuccessTutorial";

    const string ANIM_TUTORIALRIBBONIN = "TutorialRibbonIn";
    const string ANIM_TUTORIALRIBBONINSINGLE = "TutorialRibbonInSingle";

    public UIAnimator   m_uiAnimator;
    public Text         m_word1Text;
    public Text         m_word2Text;
    public Text         m_word1BigText;
    public Text         m_word2BigText;

    /// <summary>
    /// m_wordCount is the index passed to GetWordPair. m_canRecieveGuesses gates HandleRobotSays,
    /// and m_singleWord decides whether word2 also counts.
    /// </summary>
    int                 m_wordCount = 0;
    DrawingDataParse.WordPair m_currentWordPair;
    DrawingGuess        m_machineThinksGuess;
    bool                m_canRecieveGuesses = false;
    bool                m_singleWord = false;
    bool                m_tutorial = false;

    public void Awake()
    {
        GameEvents.TriggerSkipWord += HandleTriggerSkipWord;
        GameEvents.RobotSays += HandleRobotSays;
    }

    /// <summary>
    /// Unsubscribes from the same static events as Awake, so that they stop calling into a
    /// destroyed ribbon.
    /// </summary>
    public void OnDestroy()
    {
        GameEvents.TriggerSkipWord -= HandleTriggerSkipWord;
        GameEvents.RobotSays -= HandleRobotSays;
    }

    // Use this for initialization
    void Start()
    {
        DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        // Combined with OR, so a single-word mode set by SetTutorial stays on, and the game
        // setting can switch it on but not off.
        m_singleWord = m_singleWord || gameSettings.gameplay.singleWordOption;

        GrabNextWords();

        if (m_singleWord)
        {
            m_uiAnimator.PlayAnimation(m_tutorial ? ANIM_TUTORIALRIBBONINSINGLE : ANIM_RIBBONINSINGLE);
        }
        else
        {
            m_uiAnimator.PlayAnimation(m_tutorial ? ANIM_TUTORIALRIBBONIN : ANIM_RIBBONIIN);
        }
    }

    /// <summary>
    /// Only takes effect when called before Start, which reads both flags to choose the intro
    /// animation.
    /// </summary>
    public void SetTutorial(bool singleWord)
    {
        m_singleWord = singleWord;
        m_tutorial = true;
    }

    /// <summary>
    /// Opens guessing and reloads the words at the current index, without advancing it, then plays
    /// the word-pair tutorial intro.
    /// </summary>
    public void PlayTutorial2()
    {
        AnimEventCanDrawAgain();
        GrabNextWords();

        m_uiAnimator.PlayAnimation(ANIM_TUTORIALRIBBONIN);
    }

    void HandleTriggerSkipWord()
    {
        DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        if(m_singleWord)
        {
            m_uiAnimator.PlayAnimation(ANIM_RIBBONSKIPPEDSINGLE);
        }
        else
        {
            m_uiAnimator.PlayAnimation(ANIM_RIBBONSKIPPED);
        }
    }

    /// <summary>
    /// Advances to the next pair before loading it, then tells listeners to clear the ribbon.
    /// </summary>
    public void AnimEventChangeWords()
    {
        m_wordCount++;
        GrabNextWords();

        GameEvents.SendClearRibbon();
    }
    
    public void DoTimerSound()
    {
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.COUNT_DOWN);
    }

    public void DoDrawSound()
    {

    }

    public void WordsInSound()
    {
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.WORDS_IN);
    }

    public void WordToBoardSound()
    {
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.WORDS_TO_BOARD);
    }

    /// <summary>
    /// Both word texts and their large copies are filled even in single-word mode. Each shown
    /// word's saved TIMES_WORD_USED_ counter, keyed by word ID, goes up by one.
    /// </summary>
    void GrabNextWords()
    {
        DrawingDataParse.WordPair wordPair = DrawingDataParse.Instance.GetWordPair(m_wordCount);

        WordAccessor wordAccessor1 = MonoSingleton<WordsManager>.Instance.GetWordAccessor(wordPair.word1);
        WordAccessor wordAccessor2 = MonoSingleton<WordsManager>.Instance.GetWordAccessor(wordPair.word2);

        m_word1Text.text = TextManager.Get(wordAccessor1.m_localisationKey);
        m_word2Text.text = TextManager.Get(wordAccessor2.m_localisationKey);

        m_word1BigText.text = m_word1Text.text;
        m_word2BigText.text = m_word2Text.text;

        m_currentWordPair = wordPair;

        int timesUsed = SaveDataManager.GetInt("TIMES_WORD_USED_", wordAccessor1.m_wordID, 0);
        SaveDataManager.SetInt("TIMES_WORD_USED_", wordAccessor1.m_wordID, timesUsed + 1);

        // In single-word mode only the first word counts as used.
        if(!m_singleWord)
        {
            timesUsed = SaveDataManager.GetInt("TIMES_WORD_USED_", wordAccessor2.m_wordID, 0);
            SaveDataManager.SetInt("TIMES_WORD_USED_", wordAccessor2.m_wordID, timesUsed + 1);
        }
    }

    public void AnimEventGameStart()
    {
        m_canRecieveGuesses = true;
        HapticFeedbackManager.LIGHT_IMPACT_HAPTIC.Trigger();
        GameEvents.SendGameStarted();
    }

    public void AnimEventCanDrawAgain()
    {
        m_canRecieveGuesses = true;
        HapticFeedbackManager.LIGHT_IMPACT_HAPTIC.Trigger();
        GameEvents.SendNextWordStartedStarted();
    }

    /// <summary>
    /// The comparison ignores case. A correct guess closes guessing, so later guesses are ignored
    /// until AnimEventCanDrawAgain reopens it. A wrong guess fires the incorrect event and leaves
    /// guessing open.
    /// </summary>
    void HandleRobotSays(string guess)
    {
        if(m_canRecieveGuesses)
        {
            DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
            if(m_singleWord)
            {
                if(guess.ToLower() == m_currentWordPair.word1.ToLower())
                {
                    m_canRecieveGuesses = false;
                    m_uiAnimator.PlayAnimation(m_tutorial ? ANIM_RIBBONTUTORIALSUCCESSSINGLE : ANIM_RIBBONSUCCESSSINGLE);
                    GameEvents.SendCorrectGuessEvent();
                }
                else
                {
                    GameEvents.SendIncorrectGuessEvent();
                }
            }
            else 
            {
                if(guess.ToLower() == m_currentWordPair.word1.ToLower() || guess.ToLower() == m_currentWordPair.word2.ToLower())
                {
                    m_canRecieveGuesses = false;
                    m_uiAnimator.PlayAnimation(m_tutorial ? ANIM_RIBBONSUCCESSTUTORIAL : ANIM_RIBBONSUCCESS);
                    GameEvents.SendCorrectGuessEvent();
                }
                else
                {
                    GameEvents.SendIncorrectGuessEvent();
                }
            } 
            
        }
    }

    /// <summary>
    /// Uses the same case-insensitive match as HandleRobotSays, but fires no events and ignores
    /// whether guessing is open.
    /// </summary>
    public bool IsCorrectGuess(string guess)
    {
        if(m_singleWord)
        {
            if(guess.ToLower() == m_currentWordPair.word1.ToLower())
            {
                return true;
            }
        }
        else 
        {
            if(guess.ToLower() == m_currentWordPair.word1.ToLower() || guess.ToLower() == m_currentWordPair.word2.ToLower())
            {
                return true;
            }
        }
        return false;
    }
}
