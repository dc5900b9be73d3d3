/*
 * Screen shown while a level loads. Start shows the next tip in rotation, resets scores, picks
 * opponent names, then starts a timer and the level load. The game screen opens once the timer has
 * run out and GameEvents.LoadFinished has fired, in either order, and only once.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Localisation;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class FindingPlayersScreen : UI.Screen
{
    private const string OPPONENT_NAMES = "FindingPlayers.OpponentNames";

    [SerializeField] private Text m_tipText;
    [SerializeField] private Text m_ai1Name;
    [SerializeField] private Text m_ai2Name;
    [SerializeField] private Text m_ai3Name;

    private bool m_loadFinished;
    private bool m_timePassed;
    private bool m_opened;

    protected override void Awake()
    {
        base.Awake();
        // Subscribing in Awake, before Start begins the load, ensures a LoadFinished raised during
        // that load is caught.
        GameEvents.LoadFinished += HandleLoadFinished;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameEvents.LoadFinished -= HandleLoadFinished;
    }

    protected override void Start()
    {
        base.Start();
        DrawItServerObject.DrawItGameSettings.GameplaySettings gameplay = DrawItGameSettingsManager.Instance.GetGameSettings().gameplay;

        string[] tips = gameplay.findingPlayersTips;
        if (tips != null && tips.Length > 0)
        {
            // The stored index is taken modulo the tip count, so it stays in range if the list
            // shrank. With 3 tips and a stored 4, tip 1 is shown and 2 is saved.
            int index = SaveDataManager.GetInt(BucketProgress.FINDING_PLAYERS_TIP_INDEX, 0) % tips.Length;
            m_tipText.text = TextManager.Get(tips[index]);
            SaveDataManager.SetInt(BucketProgress.FINDING_PLAYERS_TIP_INDEX, (index + 1) % tips.Length);
        }

        GameScores.Reset();
        // Names come from one localised, comma-separated string and are trimmed as they are taken.
        List<string> names = new List<string>(TextManager.Get(OPPONENT_NAMES).Split(','));
        GameScores.ai1Name = m_ai1Name.text = TakeName(names);
        GameScores.ai2Name = m_ai2Name.text = TakeName(names);
        GameScores.ai3Name = m_ai3Name.text = TakeName(names);

        // The duration setting is in milliseconds: 2500 gives a 2.5-second wait.
        StartCoroutine(WaitForDuration(gameplay.findingPlayersScreenDuration / 1000f));
        DrawingDataParse.Instance.LoadDataForLevel();
    }

    /// <summary>
    /// Split always yields at least one entry, so the list is never empty. Each pick removes the
    /// name unless it is the last one left, so with a single name every opponent gets it.
    /// </summary>
    private static string TakeName(List<string> names)
    {
        int index = Random.Range(0, names.Count);
        string name = names[index].Trim();
        if (names.Count > 1)
        {
            names.RemoveAt(index);
        }
        return name;
    }

    private IEnumerator WaitForDuration(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        m_timePassed = true;
        TryOpenGame();
    }

    private void HandleLoadFinished()
    {
        m_loadFinished = true;
        TryOpenGame();
    }

    /// <summary>
    /// m_opened stops a later trigger from replacing the screens a second time.
    /// </summary>
    private void TryOpenGame()
    {
        if (m_loadFinished && m_timePassed && !m_opened)
        {
            m_opened = true;
            DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.GAME_SCREEN);
        }
    }
}
