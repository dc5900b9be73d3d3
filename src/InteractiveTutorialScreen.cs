/*
 * Runs an interactive drawing tutorial driven by game events for strokes, correct and incorrect
 * guesses, and clear presses. Start reads the A/B group to decide whether to begin with the
 * single-object apple part or jump to the two-object second part. A correct guess either moves
 * into the second part after 2 seconds or leaves for finding players. A stroke starts a failure
 * timer and a 7-second prompt change; both are stopped on a correct guess, a failure or a clear. A
 * failure disables drawing until clear is pressed, and banner ads are hidden at start and restored
 * to their earlier state on leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Core.Analytics;
using Core.Audio;
using DrawIt;
using UI;
using Core.Localisation;
using Core.Ads;
using Core.Utils;
using Core;
using Evrario;

public class InteractiveTutorialScreen : UI.Screen
{
    public const string OBJECT_TO_DRAW = "apple";
    public const string OBJECT_1_TO_DRAW = "smiley face";
    public const string OBJECT_2_TO_DRAW = "sock";
        
    private enum TutorialState
    {
        DRAW_WORD,
        GAME_WILL_GUESS,
        KEEP_DRAWING,
        SCORE_TO_WIN,
        DRAW_ONE
    }
    
    const string FTUE_DRAW_WORD = "FTUE.DrawWord";
    const string FTUE_GAME_WILL_GUESS = "FTUE.GameWillGuess";
    const string FTUE_KEEP_DRAWING = "FTUE.KeepDrawing";
    const string FTUE_SCORE_POINTS = "FTUE.ScorePoints";
    const string FTUE_USE_CLEAR = "FTUE.UseClear";
    const string FTUE_PERFECT = "FTUE.Perfect";
    const string FTUE_DRAW_ONE = "FTUE.DrawOne";

    const string ANIM_EMPTY = "Empty";
    const string ANIM_1DRAWWORD = "1DrawWord";
    const string ANIM_2GAMEWILLGUESS = "2GameWillGuess";
    const string ANIM_3KEEPDRAWING = "3KeepDrawing";
    const string ANIM_4SCORETOWIN = "4ScoreToWin";
    const string ANIM_USECLEAR = "UseClear";
    const string ANIM_DRAWONE = "DrawOne";

    [SerializeField] private Ribbon m_ribbon = null;
    [SerializeField] private Text m_tutorialText = null;
    [SerializeField] private GameObject m_apple = null;
    [SerializeField] private DrawingArea m_drawingArea = null;
    
    /// <summary>
    /// Only DRAW_WORD and DRAW_ONE let a stroke start the timers; strokes in any other state are
    /// ignored.
    /// </summary>
    private TutorialState m_tutorial = TutorialState.DRAW_WORD;
    /// <summary>
    /// Compared with tutorialSettings.numGuesses; reaching that count fails the tutorial.
    /// </summary>
    private int m_numIncorrectGuesses = 0;
    private bool m_bannersEnabled = false;  // Restore the banner state at the end

    /// <summary>
    /// True once the two-object part runs; it selects the texts after a correct guess or a clear,
    /// and makes the next correct guess leave the tutorial.
    /// </summary>
    private bool m_tutorial2 = false;

    private Coroutine m_timeLimit = null; // coroutine which triggers the failed state after X seconds
    /// <summary>
    /// Kept so the 7-second prompt change can be stopped before it overwrites a later prompt.
    /// </summary>
    private Coroutine m_keepDrawing = null;
        
    /// <summary>
    /// Every subscription made here is removed in OnDestroy, so the handlers don't run on a
    /// destroyed screen.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameEvents.StartedStroke += GameEvents_StartedStroke;
        GameEvents.CorrectGuess += GameEvents_CorrectGuess;
        GameEvents.IncorrectGuess += GameEvents_IncorrectGuess;
        GameEvents.ClearPressed += GameEvents_ClearPressed;

        // Disable drawing when the GDPR popup is displayed, otherwise swipe causes outside screen effects
        UIEvents.GDPRPopupDisplayed += UIEvents_GDPRPopupDisplayed;
        UIEvents.GDPRPopupClosed += UIEvents_GDPRPopupClosed;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameEvents.StartedStroke -= GameEvents_StartedStroke;
        GameEvents.CorrectGuess -= GameEvents_CorrectGuess;
        GameEvents.IncorrectGuess -= GameEvents_IncorrectGuess;
        GameEvents.ClearPressed -= GameEvents_ClearPressed;

        UIEvents.GDPRPopupDisplayed -= UIEvents_GDPRPopupDisplayed;
        UIEvents.GDPRPopupClosed -= UIEvents_GDPRPopupClosed;
    }


    private void UIEvents_GDPRPopupDisplayed()
    {
        m_drawingArea.Enabled = false;
    }

    private void UIEvents_GDPRPopupClosed()
    {
        m_drawingArea.Enabled = true;
    }

    protected override void Start()
    {
        base.Start();

        // Stored so ContinueToGame can restore the banner state after the tutorial hides banners.
        m_bannersEnabled = AdsManager.Instance.AreBannerAdsEnabled();
        AdsManager.Instance.EnableBannerAds(false);



        // The second-half scheme skips the apple part entirely; every other scheme starts with it.
        FTUEAB.FTUEGroup group = (FTUEAB.FTUEGroup)ClientAB.Instance.GetCurrentGroup();
        if (group.scheme == FTUEAB.FTUEGroupType.INTERACTIVE_SECOND_HALF)
            SetupForTutorial2();
        else
        {
            DrawingDataParse.Instance.LoadInterativeTutorialData(OBJECT_TO_DRAW, OBJECT_TO_DRAW);
            m_ribbon.SetTutorial(true);

            m_tutorialText.text = TextManager.Get(FTUE_DRAW_WORD);
            m_uiAnimator.PlayAnimation(ANIM_1DRAWWORD);
        }
    }

    void SetupForTutorial2()
    {
        // Loads two different objects, unlike the first part, which passes the same word twice.
        DrawingDataParse.Instance.LoadInterativeTutorialData(OBJECT_1_TO_DRAW, OBJECT_2_TO_DRAW);

        m_ribbon.SetTutorial(false);
        m_numIncorrectGuesses = 0;
        m_tutorial = TutorialState.DRAW_ONE;
        m_uiAnimator.PlayAnimation(ANIM_DRAWONE);
        m_tutorialText.text = TextManager.Get(FTUE_DRAW_ONE);
        // Hides the apple artwork, which is used only in the first part.
        m_apple.SetActive(false);

        m_tutorial2 = true;
    }

    private void GameEvents_StartedStroke()
    {
        // Only the first stroke after a draw prompt starts timing; once the state is
        // GAME_WILL_GUESS, further strokes do nothing until a clear resets it.
        switch (m_tutorial)
        {
            case TutorialState.DRAW_ONE:
            case TutorialState.DRAW_WORD:
                {
                    // Start timer
                    m_timeLimit = StartCoroutine(Failed());

                    m_tutorialText.text = TextManager.Get(FTUE_GAME_WILL_GUESS);
                    m_uiAnimator.PlayAnimation(ANIM_2GAMEWILLGUESS);
                    m_tutorial = TutorialState.GAME_WILL_GUESS;
                    // After 7 seconds play the next tutor animation
                    m_keepDrawing = StartCoroutine(MoveToKeepDrawing());
                }
                break;
        }
    }

    IEnumerator Failed()
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // The setting is divided by 1000 to get seconds, e.g. 20000 waits 20 seconds before
        // failing.
        yield return new WaitForSeconds((gameSettings.tutorialSettings.timeLimit / 1000) );
        FailedTutorial();
    }

    IEnumerator MoveToKeepDrawing()
    {
        yield return new WaitForSeconds(7f);
        m_tutorialText.text = TextManager.Get(FTUE_KEEP_DRAWING);
        m_uiAnimator.PlayAnimation(ANIM_3KEEPDRAWING);
        m_tutorial = TutorialState.KEEP_DRAWING;
    }

    private void GameEvents_CorrectGuess()
    {
        // Stops both timers so a pending failure or prompt change cannot fire after the success
        // prompt.
        if (m_timeLimit != null)
        {
            StopCoroutine(m_timeLimit);
            m_timeLimit = null;
        }
        if (m_keepDrawing != null)
        {
            StopCoroutine(m_keepDrawing);
            m_keepDrawing = null;
        }

        m_tutorialText.text = TextManager.Get(m_tutorial2 ? FTUE_PERFECT : FTUE_SCORE_POINTS);
        m_uiAnimator.PlayAnimation(ANIM_4SCORETOWIN);
        m_tutorial = TutorialState.SCORE_TO_WIN;
        m_apple.SetActive(false);

        FTUEAB.FTUEGroup group = (FTUEAB.FTUEGroup)ClientAB.Instance.GetCurrentGroup();
        // First-half players, and players already in the second part, go on to the game; everyone
        // else continues into the second part.
        if (group.scheme == FTUEAB.FTUEGroupType.INTERACTIVE_FIRST_HALF || m_tutorial2)
            StartCoroutine(ContinueToGame());
        else
            StartCoroutine(ContinueToTutorial2());
    }

    IEnumerator ContinueToTutorial2()
    {
        // The wait keeps the success prompt on screen before the second part replaces it.
        yield return new WaitForSeconds(2f);
        SetupForTutorial2();
        m_ribbon.PlayTutorial2();
    }

    IEnumerator ContinueToGame()
    {
        yield return new WaitForSeconds(2f);
        
        // Records realtimeSinceStartup in milliseconds, e.g. 95.5 seconds gives 95500.
        DrawItGameSettingsManager.Instance.SetTutorialTime((long)(Time.realtimeSinceStartup * 1000f));
        AdsManager.Instance.EnableBannerAds(m_bannersEnabled);
        // Marks the tutorial as completed in save data before the screens are replaced.
        SaveDataManager.SetBool("COMPLETED_FTUE", true);
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.FINDING_PLAYERS_SCREEN);
        
        Dispatcher.SendEvent("tutorial_played");
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
    }

    private void GameEvents_IncorrectGuess()
    {
        // Incorrect guesses are counted in every state, not only while timing.
        m_numIncorrectGuesses++;

        DrawItServerObject.DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();

        if (m_numIncorrectGuesses >= settings.tutorialSettings.numGuesses)
            FailedTutorial();
    }

    /// <summary>
    /// Drawing stays disabled until a clear press turns it back on; the guess counter is not reset
    /// here.
    /// </summary>
    private void FailedTutorial()
    {
        if (m_timeLimit != null)
        {
            StopCoroutine(m_timeLimit);
            m_timeLimit = null;
        }
        if (m_keepDrawing != null)
        {
            StopCoroutine(m_keepDrawing);
            m_keepDrawing = null;
        }

        m_drawingArea.Enabled = false;
        m_tutorialText.text = TextManager.Get(FTUE_USE_CLEAR);
        m_uiAnimator.PlayAnimation(ANIM_USECLEAR);
    }

    private void GameEvents_ClearPressed()
    {
        if (m_timeLimit != null)
        {
            StopCoroutine(m_timeLimit);
            m_timeLimit = null;
        }
        if (m_keepDrawing != null)
        {
            StopCoroutine(m_keepDrawing);
            m_keepDrawing = null;
        }
        // Starting from -10 instead of 0 means a failure by guesses after a clear needs numGuesses
        // + 10 incorrect guesses, e.g. 13 when numGuesses is 3.
        m_numIncorrectGuesses = -10;
        m_drawingArea.Enabled = true;
        m_tutorialText.text = TextManager.Get(m_tutorial2 ? FTUE_DRAW_ONE :FTUE_DRAW_WORD);
        m_uiAnimator.PlayAnimation(m_tutorial2 ? ANIM_DRAWONE :ANIM_1DRAWWORD);
        // DRAW_WORD is set in both parts; StartedStroke handles it like DRAW_ONE, so the next
        // stroke restarts both timers.
        m_tutorial = TutorialState.DRAW_WORD;
    }

}
