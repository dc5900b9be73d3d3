/*
 * Runs the in-game drawing screen by reacting to the static GameEvents and to currency updates. It
 * switches drawing input on and off, waits for a short pause after each stroke before asking the
 * drawing area to evaluate, and keeps the skip button's video icons and tally in step with the
 * skip balance. Clear and skip presses go through the ads manager, which may show an interstitial
 * or rewarded video; a delayed popup coroutine covers the wait and is stopped by the ad callback.
 * A self-restarting coroutine asks CurrencyButtons to flash the skip button; it restarts on each
 * new word and stops on a correct guess or game over.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Analytics;
using Core.Utils;
using UI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Controls all the UI elements on the main game screen, like clear and skip buttons,
/// currency counts, tip, correct player hand etc.
/// </summary>
public class CanvasWidget : MonoBehaviour
{
    // Analytics tags for ad placements
    private const string IN_GAME_SKIP_REWARD = "in_game_skip_reward";

    /// <summary>
    /// Seconds of quiet after a stroke ends before the drawing is processed; each finished stroke
    /// resets the countdown, so two strokes ending 0.05s apart give one evaluation 0.1s after the
    /// second.
    /// </summary>
    private const float EVALUATION_TIME = 0.1f;
    /// <summary>
    /// Seconds to wait after an ad request before the clear interstitial popup is shown over it.
    /// </summary>
    private const float PAUSE_DELAY = 0.5f;

    // Animation names for the paint tip
    private const string ANIM_IDLE = "Idle";
    private const string ANIM_INTRO = "Intro";
    private const string ANIM_OUTRO = "Outro";

    [SerializeField] private UIAnimator m_paintTip;

    [SerializeField] private DrawingArea m_drawingArea;

    [SerializeField] private GameScreen m_gameScreen;

    [SerializeField] private Kangaroo m_skippedKangaroo;
    [SerializeField] private ScoreCounter m_scoreCounter;
    [SerializeField] private TimeUp m_timeUp;
    [SerializeField] private GameObject m_skipVideoIcon;
    [SerializeField] private GameObject m_skipVideoIconHigh;

    [SerializeField] private CorrectHand m_correctHand;

    [SerializeField] private Text m_playerName;
    [SerializeField] private Text m_ai1Name;
    [SerializeField] private Text m_ai2Name;
    [SerializeField] private Text m_ai3Name;

    [SerializeField] private CurrencyButtons m_currencyButtons;

    private UIAnimator m_animator;

    /// <summary>
    /// Set when the intro finishes; the first stroke afterwards plays the tip outro and clears it,
    /// so the outro plays once per intro.
    /// </summary>
    private bool m_newPaint;
    /// <summary>
    /// Set by FinishedStroke and cleared by Update when m_evaluationTimer reaches zero.
    /// </summary>
    private bool m_drawinPendingToEvaluate;

    private float m_evaluationTimer;

    /// <summary>
    /// Handle to the flash loop; TryShowFlash reassigns it on each cycle so StopCoroutine targets
    /// the current wait.
    /// </summary>
    private Coroutine m_skipbuttonFlash;

    // Popups on top of the game
    PopupPausedAfterSoftReset m_pausePopUp;
    PopupClearInterstitial m_clearInterstialPopup;

    /// <summary>
    /// Shared by the clear and skip ad paths; the ad callbacks stop it so the popup is not shown
    /// after the ad has already returned.
    /// </summary>
    private Coroutine m_clearInterstitialCoroutine;

    /// <summary>
    /// Every subscription added here is removed in OnDestroy. Drawing starts disabled and is
    /// enabled by GameStarted or NextWordStarted. The name labels are optional references, hence
    /// the null checks.
    /// </summary>
    private void Awake()
    {
        GameEvents.StartedStroke += GameEvents_StartedStroke;
        GameEvents.FinishedStroke += GameEvents_FinishedStroke;

        GameEvents.NextWordStarted += HandleNextWordStarted;
        GameEvents.GameStarted += HandleGameStarted;
        GameEvents.GameOver += HandleGameOver;
        GameEvents.CorrectGuess += HandleCorrectGuess;

        Core.Events.CurrencyEvents.CurrencyUpdated += HandleCurrencyUpdated;

        m_animator = GetComponent<UIAnimator>();

        EnableDrawing(false);

        if(m_playerName)
        {
            m_playerName.text = Core.Utils.SaveDataManager.GetString("PLAYER_NAME", string.Empty);
        }
        if(m_ai1Name)
        {
            m_ai1Name.text = GameScores.ai1Name;
        }
        if(m_ai2Name)
        {
            m_ai2Name.text = GameScores.ai2Name;
        }
        if (m_ai3Name)
        {
            m_ai3Name.text = GameScores.ai3Name;
        }
        m_skipbuttonFlash = StartCoroutine(TryShowFlash());
    }

    private void Start()
    {
        // Sets the initial skip icon state; after this, every currency update reruns the same
        // check.
        ConfigSkipbuttonVisual();
    }

    private void HandleCurrencyUpdated(int obj)
    {
        ConfigSkipbuttonVisual();
    }

    private void OnDestroy()
    {
        GameEvents.StartedStroke -= GameEvents_StartedStroke;
        GameEvents.FinishedStroke -= GameEvents_FinishedStroke;

        GameEvents.NextWordStarted -= HandleNextWordStarted;
        GameEvents.GameStarted -= HandleGameStarted;
        GameEvents.GameOver -= HandleGameOver;
        GameEvents.CorrectGuess -= HandleCorrectGuess;

        Core.Events.CurrencyEvents.CurrencyUpdated -= HandleCurrencyUpdated;

        m_drawingArea.ClearDrawing();
    }

    /// <summary>
    /// Hides the paint tip on the first stroke after the intro and starts the drawing sound on the
    /// interface channel, which FinishedStroke or EnableDrawing(false) stops.
    /// </summary>
    private void GameEvents_StartedStroke()
    {
        if (m_newPaint)
        {
            m_newPaint = false;
            m_paintTip.PlayAnimation (ANIM_OUTRO);
        }

        Core.Utils.MonoSingleton<Core.Audio.AudioManager>.Instance.Play(AudioClips.DRAW, (int)Core.Audio.AudioChannel.INTERFACE, 0, true, true);
    }

    private void GameEvents_FinishedStroke()
    {
        // Arms the evaluation countdown that Update runs down.
        m_drawinPendingToEvaluate = true;
        m_evaluationTimer = EVALUATION_TIME;

        Core.Utils.MonoSingleton<Core.Audio.AudioManager>.Instance.Stop((int)Core.Audio.AudioChannel.INTERFACE);
    }

    private void HandleNextWordStarted()
    {
        EnableDrawing(true);

        // Stops the previous cycle before starting a new one, so two flash loops never run
        // together.
        if (m_skipbuttonFlash != null)
        {
            StopCoroutine(m_skipbuttonFlash);
            m_skipbuttonFlash = null;
        }

        m_skipbuttonFlash = StartCoroutine(TryShowFlash());
    }

    IEnumerator TryShowFlash()
    {
        var gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // Waits skipFlashTimer divided by 1000 seconds, read from the current game settings on
        // each cycle.
        yield return new WaitForSeconds((float)(gameSettings.gameplay.skipFlashTimer / 1000L));
        m_currencyButtons.TryShowSkipFlash();
        // Restarts itself and stores the new handle, so the loop repeats until someone stops the
        // stored coroutine.
        m_skipbuttonFlash = StartCoroutine(TryShowFlash());
    }

    private void HandleGameStarted()
    {
        EnableDrawing (true);
    }

    bool m_gameOver = false;

    private void HandleGameOver()
    {
        StopCoroutine(m_skipbuttonFlash);

        EnableDrawing (false);
        m_drawingArea.ClearDrawing();

        // The active TimeUp object also serves as the game-over check in PopupClosedEnableDrawing.
        m_timeUp.gameObject.SetActive(true);

        int myScore = m_scoreCounter.GetScore();

        // Publishes the final score to the static GameScores.
        GameScores.playerScore = myScore;
        // Blocks the pause popup in OnApplicationPause from now on.
        m_gameOver = true;
    }

    /// <summary>
    /// Counts down only while an evaluation is pending, then hands the drawing to the drawing area
    /// once.
    /// </summary>
    private void Update()
    {
        if (m_drawinPendingToEvaluate)
        {
            m_evaluationTimer -= Time.deltaTime;
            if(m_evaluationTimer <= 0f)
            {
                m_drawinPendingToEvaluate = false;
                m_drawingArea.OnProcessDrawing();
            }
        }
    }

    /// <summary>
    /// Shows the clear interstitial popup after PAUSE_DELAY; if the ad returns first, its callback
    /// stops this coroutine and no popup appears.
    /// </summary>
    private IEnumerator ShowClearInterstitialPopUpAfterDelay()
    {
        yield return new WaitForSeconds(PAUSE_DELAY);
        m_clearInterstialPopup = PopupBase.ShowPopup<PopupClearInterstitial>("Prefabs/PopUps/ClearInterstitialPopup");

    }
    
    /// <summary>
    /// Clears at once; an interstitial is requested only when the ads manager allows it for
    /// "clear_button" and the FTUE flag is saved, otherwise ClearInterstitialClosed runs directly,
    /// so SendClearPressed is raised on both paths.
    /// </summary>
    public void OnClearPressed()
    {
        m_drawingArea.ClearDrawing();

        bool canShowInterstitial = Core.Utils.MonoSingleton<Core.Ads.AdsManager>.Instance.CanShowIntersitial("clear_button");
        if (canShowInterstitial && Core.Utils.SaveDataManager.GetBool("COMPLETED_FTUE", false))
        {
            Core.Utils.MonoSingleton<Core.Ads.AdsManager>.Instance.TryToShowInterstitial("clear_button", ClearInterstitialClosed);

            m_clearInterstitialCoroutine = StartCoroutine(ShowClearInterstitialPopUpAfterDelay());
        }
        else
        {
            ClearInterstitialClosed();
        }

        // ANALYTICS VALUE INCREASE
        GameScreen.ANALYTICS_CLEARS_USED++;

        Core.Utils.MonoSingleton<Core.Audio.AudioManager>.Instance.Stop((int)Core.Audio.AudioChannel.INTERFACE);
        Core.Utils.MonoSingleton<Core.Audio.AudioManager>.Instance.PlayOneShot(AudioClips.CLEAR);
    }

    /// <summary>
    /// Ad-closed callback for the clear path, also called directly when no ad is shown: clears
    /// again, cancels any pending popup coroutine, closes a shown popup and then raises the clear
    /// event.
    /// </summary>
    private void ClearInterstitialClosed()
    {
        m_drawingArea.ClearDrawing();

        if (m_clearInterstitialCoroutine != null)
        {
            StopCoroutine(m_clearInterstitialCoroutine);
        }

        if (m_clearInterstialPopup)
        {
            m_clearInterstialPopup.OnClosePressed();
            m_clearInterstialPopup = null;
        }

        GameEvents.SendClearPressed();
    }

    /// <summary>
    /// With zero skips and video rewards allowed, the video icons show and the tally hides; e.g. a
    /// balance of 3 shows the tally and hides the icons. The argument to HideSkipTallyCount is a
    /// visibility flag, so false hides.
    /// </summary>
    void ConfigSkipbuttonVisual()
    {
        int numSkips = Core.Utils.MonoSingleton<Evrario.Market.BankManager>.Instance.GetCurrencyBalance("skip");
        if (numSkips <= 0 && AllowVideoRewardForSkip())
        {
            if (m_skipVideoIcon)
            {
                m_skipVideoIcon.SetActive(true);
            }

            if (m_skipVideoIconHigh)
            {
                m_skipVideoIconHigh.SetActive(true);
            }

            m_currencyButtons.HideSkipTallyCount(false);
        }
        else
        {
            m_currencyButtons.HideSkipTallyCount(true);

            if (m_skipVideoIcon)
            {
                m_skipVideoIcon.SetActive(false);
            }

            if (m_skipVideoIconHigh)
            {
                m_skipVideoIconHigh.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Should the game allow the player to gain a skip by watching a video
    /// </summary>
    bool AllowVideoRewardForSkip()
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        return gameSettings.gameplay.allowVideoRewardForSkip;
    }

    /// <summary>
    /// The skip event is raised even while drawing is disabled; the rest runs only when drawing is
    /// enabled, spending a skip if one is held and otherwise trying a rewarded video.
    /// </summary>
    public void OnSkipPressed()
    {
        GameEvents.SendSkipPressed();

        if (IsDrawingEnabled ())
        {
            // If the player has skips, use one.
            if (Core.Utils.MonoSingleton<Evrario.Market.BankManager>.Instance.GetCurrencyBalance("skip") > 0) 
            {
                m_drawingArea.ClearDrawing ();

                EnableDrawing (false);

                m_skippedKangaroo.PlayIn ();

                // Spends one skip through a bank transaction tagged "use_skip".
                Core.Utils.MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoBankTransaction ("skip", -1, "use_skip");

                // ANALYTICS VALUE INCREASE
                GameScreen.ANALYTICS_SKIPS_USED++;
            } 
            // If the player has none, check to see if they can try and watch a video to get one.
            else {
                if(AllowVideoRewardForSkip()) {
                    bool connected = !(Application.internetReachability == NetworkReachability.NotReachable);
                    if (connected)
                    {
                        // Is there a rewarded ad to show?
                        if (Core.Utils.MonoSingleton<Core.Ads.AdsManager>.Instance.CanShowUserRequestedAd(IN_GAME_SKIP_REWARD))
                        {
                            Core.Utils.MonoSingleton<Core.Ads.AdsManager>.Instance.ShowUserRequestedAd(WatchVideoForSkipsCallback, IN_GAME_SKIP_REWARD);

                            // Covers the ad wait with the delayed popup;
                            // WatchVideoForSkipsCallback cancels or closes it.
                            m_clearInterstitialCoroutine = StartCoroutine(ShowClearInterstitialPopUpAfterDelay());
                        }
                        else
                        {
                            // Drawing and pencil stay off while the popup is open;
                            // PopupClosedEnableDrawing restores drawing on close.
                            EnableDrawing(false);
                            m_drawingArea.HidePencil();

                            PopupNoConnection popUp = PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", PopupClosedEnableDrawing);
                            popUp.Init("PopupNoConnection.NoAdToShow");
                        }

                    }
                    else
                    {
                        // Offline path shows the same popup without the "no ad" text that the
                        // online path sets.
                        EnableDrawing(false);
                        m_drawingArea.HidePencil();

                        PopupNoConnection popUp = PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", PopupClosedEnableDrawing);
                    }
                }
            }

            // Refreshes skip visuals and plays the skip sound after every branch taken while
            // drawing was enabled.
            ConfigSkipbuttonVisual();
            Core.Utils.MonoSingleton<Core.Audio.AudioManager>.Instance.PlayOneShot(AudioClips.SKIP);
        }
    }

    /// <summary>
    /// Closing a popup after time is up leaves drawing off.
    /// </summary>
    void PopupClosedEnableDrawing (int option)
    {
        if (!m_timeUp.gameObject.activeSelf) {
            EnableDrawing (true);
        }
    }

    /// <summary>
    /// Tears down the delayed popup for every result; only a finished video applies the skip
    /// effects, and it does so without a bank transaction.
    /// </summary>
    public void WatchVideoForSkipsCallback(Core.Ads.AdsManager.VideoResult result)
    {
        if (m_clearInterstitialCoroutine != null)
        {
            StopCoroutine(m_clearInterstitialCoroutine);
        }

        if (m_clearInterstialPopup)
        {
            m_clearInterstialPopup.OnClosePressed();
            m_clearInterstialPopup = null;
        }

        switch (result)
        {
            // Watched whole video - give reward

            case Core.Ads.AdsManager.VideoResult.Finished:
                {
                    m_drawingArea.ClearDrawing();
                    EnableDrawing(false);

                    m_skippedKangaroo.PlayIn();

                    // ANALYTICS VALUE INCREASE
                    GameScreen.ANALYTICS_SKIPS_USED++;

                    ConfigSkipbuttonVisual();
                }
                break;
        }
    }

    /// <summary>
    /// Spends one key only when the balance is above zero; nothing else happens here.
    /// </summary>
    public void OnUseKeyPressed()
    {
        if (Core.Utils.MonoSingleton<Evrario.Market.BankManager>.Instance.GetCurrencyBalance("key") > 0)
        {
            Core.Utils.MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoBankTransaction("key", -1, "use_key");
        }
    }

    /// <summary>
    /// Remembers the last EnableDrawing request so IntroFinished can reapply it to the drawing
    /// area.
    /// </summary>
    bool m_drawingEnabled = true;
    private void EnableDrawing(bool enabled)
    {
        m_drawingEnabled = enabled;

        m_drawingArea.Enabled = enabled;

        if (enabled == false)
        {
            // Stops any drawing sound so it cannot keep playing while input is off.
            Core.Utils.MonoSingleton<Core.Audio.AudioManager>.Instance.Stop((int)Core.Audio.AudioChannel.INTERFACE);
        }
    }

    public bool IsDrawingEnabled()
    {
        return (m_drawingEnabled);
    }

    /// <summary>
    /// Marks the tip as new so the next stroke plays its outro, and reapplies the stored drawing
    /// flag.
    /// </summary>
    private void IntroFinished()
    {
        m_newPaint = true;
        m_paintTip.PlayAnimation (ANIM_INTRO);
        m_drawingArea.Enabled = m_drawingEnabled;
    }

    private void HandleCorrectGuess()
    {
        m_drawingArea.ClearDrawing();

        if(m_scoreCounter)
        {
            m_scoreCounter.GiveScorePlayer();
        }
        
        m_correctHand.PlayIn ();

        Core.Utils.HapticFeedbackManager.HEAVY_IMPACT_HAPTIC.Trigger(false);

        EnableDrawing(false);

        // The flash loop stays stopped until NextWordStarted restarts it.
        StopCoroutine(m_skipbuttonFlash);
    }

    /// <summary>
    /// The pause popup is attempted only on pause, when no popup is held, the game is not over and
    /// the FTUE flag is saved.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause && m_pausePopUp == null && !m_gameOver)
        {
            if (Core.Utils.SaveDataManager.GetBool("COMPLETED_FTUE", false))
            {
                PopupPausedAfterSoftReset.TryToShow();
            }
        }
    }
}
