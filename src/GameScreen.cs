/*
 * Gameplay screen that handles screen-level side effects around a drawing round. Awake resets the
 * static analytics counters, hooks the stroke and game-over events and turns the background off;
 * OnDestroy unhooks them and turns the background back on. Start stops the music and, when the
 * settings ask for it, swaps the bottom button set for the high set. Game over reveals the
 * time-over object.
 */
using Core.Audio;
using Core.Events;
using Core.Utils;
using DrawItServerObject;
using LanneVik;
using UI;
using UnityEngine;

public class GameScreen : UI.Screen
{
    #region Static Analytics Values
    /// <summary>
    /// Public and static, so the counts outlive the screen instance; Awake resets them to 0 for
    /// each new game.
    /// </summary>
    public static int ANALYTICS_SKIPS_USED = 0;
    public static int ANALYTICS_CLEARS_USED = 0;
    #endregion
    #region Constants
    private const float HIGH_BUTTON_Y_POS = 750f;
    #endregion

    #region Editor Variables
    [SerializeField] private GameObject m_bottomButtons;
    [SerializeField] private GameObject m_highButtons;
    public GameObject m_timeOver;

    #endregion

    #region Unity Lifecycle
    //-------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
        GameEvents.FinishedStroke += GameEventsFinishedStroke;
        GameEvents.GameOver += GameEvents_GameOver;

        ANALYTICS_SKIPS_USED = 0;
        ANALYTICS_CLEARS_USED = 0;

        BackgroundManager.Instance.TurnBackgroundOff();

    }

    //-------------------------------------------------------------------------
    void Start()
    {
        AudioManager.Instance.Stop((int)SoundBuses.MUSIC);

        DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // Only this setting swaps the layouts; otherwise both objects keep their prefab states.
        if (gameSettings.gameplay.highClearSkipButtons)
        {
            m_bottomButtons.SetActive(false);
            m_highButtons.SetActive(true);
        }
    }

    private void GameEvents_GameOver()
    {
        m_timeOver.SetActive(true);
    }

    //-------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameEvents.FinishedStroke -= GameEventsFinishedStroke;
        GameEvents.GameOver -= GameEvents_GameOver;

        BackgroundManager.Instance.TurnBackgroundOn();
    }
    #endregion

    #region Helpers.
    private void GameEventsFinishedStroke()
    {
    }
    #endregion
}
