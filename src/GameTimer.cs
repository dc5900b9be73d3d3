/*
 * Runs the round countdown. On GameStarted it resets its state, plays the whole-countdown
 * animation with a completion callback, and sets the animator speed from the configured duration
 * in milliseconds. Update accumulates elapsed seconds and starts a looping clock tick once, in the
 * final SOUNDTIME seconds. When the animation completes, CallbackCountDownFinished stops the timer
 * and its tick, plays the time-up sounds and raises GameOver. AnimEventStage2 and AnimEventState1
 * switch the fill and line animations to stages 2 and 1 when called.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;
using Core.Utils;
using Core.Audio;

public class GameTimer : MonoBehaviour
{
    #region constants

    private const string ANIM_COUNTDOWN = "Countdown";
    private const string ANIM_TIMERDEFAULT = "TimerDefault";
    private const string ANIM_WHOLECOUNTDOWN = "WholeCountdown";

    private const string ANIM_FILLCOLOUR3 = "FillColour3";
    private const string ANIM_FILLCOLOUR2 = "FillColour2";
    private const string ANIM_FILLCOLOUR1 = "FillColour1";

    private const string ANIM_TIMERLINES3 = "TimerLines3";
    private const string ANIM_TIMERLINES2 = "TimerLines2";
    private const string ANIM_TIMERLINES1 = "TimerLines1";

    public const float TIMER = 60f;
    /// <summary>
    /// The number of seconds before the end at which the clock tick starts.
    /// </summary>
    public const float SOUNDTIME = 6f;

    #endregion

    #region attributes

    public RectTransform m_fillTransform;
    public UIAnimator m_uiAnimator;
    public UIAnimator m_uiAnimatorLines;
    public UIAnimator m_uiAnimatorFill;

    private float m_timer;
    private float m_gameDuration;
    private bool m_gameStarted;
    private bool m_playingSound;

    #endregion

    private void Awake()
    {
        GameEvents.GameStarted += HandleGameStarted;
    }

    private void OnDestroy()
    {
        GameEvents.GameStarted -= HandleGameStarted;
    }

    private void HandleGameStarted()
    {
        // Clearing these fields lets a restarted round tick again from zero.
        m_playingSound = false;
        m_timer = 0;
        m_gameStarted = true;
        m_uiAnimator.PlayAnimation(ANIM_WHOLECOUNTDOWN, CallbackCountDownFinished);

        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // The speed is the inverse of the duration in seconds; a 60000 ms game gives 1000 / 60000
        // ≈ 0.0167 and m_gameDuration of 60, and doubling the duration halves the speed.
        float durationPerAnim = (float)(1000.0 / gameSettings.gameplay.gameDuration);
        m_gameDuration = gameSettings.gameplay.gameDuration / 1000f;

        m_uiAnimator.SetAnimatorSpeed(durationPerAnim);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_gameStarted)
        {
            // Counts seconds since HandleGameStarted, accumulated from frame deltas.
            m_timer += Time.deltaTime;

            // With a 60 second game the tick starts once m_timer passes 54, and m_playingSound
            // keeps it from restarting on every later frame.
            if (!m_playingSound && m_timer > m_gameDuration - SOUNDTIME)
            {
                m_playingSound = true;
                AudioManager.Instance.Play(AudioClips.CLOCK_TICK, 2, 0, true);
            }
        }
    }

    public void CallbackCountDownFinished()
    {
        m_gameStarted = false;
        AudioManager.Instance.Stop(2);
        // Both time-up clips are played at the same moment, before GameOver is raised.
        AudioManager.Instance.PlayOneShot(AudioClips.TIME_UP, -1, 1f);
        AudioManager.Instance.PlayOneShot(AudioClips.TIME_UP2, -1, 1f);
        GameEvents.SendGameOver();
    }

    public void AnimEventStage2()
    {
        m_uiAnimatorFill.PlayAnimation(ANIM_FILLCOLOUR2);
        m_uiAnimatorLines.PlayAnimation(ANIM_TIMERLINES2);
    }

    public void AnimEventState1()
    {
        m_uiAnimatorFill.PlayAnimation(ANIM_FILLCOLOUR1);
        m_uiAnimatorLines.PlayAnimation(ANIM_TIMERLINES1);
    }
}
