/*
 * Keeps a stored, length-capped list of clamped player scores and uses its average to pick one AI
 * control per opponent from the configured control table. Awake creates empty save data and loads
 * the stored JSON before subscribing to game events, so the queue is ready when Start picks
 * controls and characters. At game over the drawing players are stopped, the player is ranked
 * against the three AI scores using the configured tie mode, and the score-given event is raised.
 * This same class handles that event by adding the score to the queue and saving it. Every tuning
 * value is read from the game settings each time it is needed.
 */
using Core.Utils;
using Evrario.Market;
using LanneVik;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class OpponentManager : BaseBehaviour {
    /// <summary>
    /// GameStarted and SetAIRandomCharacters index by player position, so m_players should hold no
    /// more entries than this.
    /// </summary>
    private const int NUMBER_OF_OPPONENTS = 3;

    public List<AutoDrawingPlayer> m_players;

    SaveData m_saveData;

    protected override void Awake() {
        // The list is created before loading so a missing or empty save still leaves a usable
        // empty queue.
        m_saveData = new SaveData();
        m_saveData.m_scoreQueue = new List<int>();

        LoadScoreQueue();

        // Both handlers are removed in OnDestroy so the events never call back into a destroyed
        // object.
        GameEvents.PlayerScoreGiven += HandlePlayerScoreGiven;
        GameEvents.GameOver += GameEvents_GameOver;
    }

    private void HandlePlayerScoreGiven(int score) {
        LevelComplete(score);
    }

    protected override void OnDestroy() {
        GameEvents.PlayerScoreGiven -= HandlePlayerScoreGiven;
        GameEvents.GameOver -= GameEvents_GameOver;
    }

    protected override void Start() {
        GameStarted();
    }

    private void LoadScoreQueue() {
        string json = SaveDataManager.GetString("SCORE_QUEUE", string.Empty);

        if(!string.IsNullOrEmpty(json)) {
            // Overwrites the fields of the existing object, replacing the empty list with the
            // stored one.
            JsonUtility.FromJsonOverwrite(json, m_saveData);
        }
    }

    private void SaveScoreQueue() {
        string json = JsonUtility.ToJson(m_saveData);
        SaveDataManager.SetString("SCORE_QUEUE", json);
    }

    public void LevelComplete(int score) {
        // With a queue range of 1 to 10, a score of 14 is stored as 10 and a score of 0 is stored
        // as 1.
        int clampScore = Mathf.Clamp(score, GetMinScoreToAddToQueue(), GetMaxScoreToAddToQueue());

        // Oldest-first removal: with size 5, the queue [3,4,5,6,7] becomes [4,5,6,7,8] after
        // adding 8; only one entry is dropped per call.
        if(m_saveData.m_scoreQueue.Count >= GetQueueSize()) {
            m_saveData.m_scoreQueue.RemoveAt(0);
        }

        m_saveData.m_scoreQueue.Add(clampScore);

        SaveScoreQueue();
    }

    /// <summary>
    /// Reads straight from storage instead of this instance; an empty stored queue gives 0 divided
    /// by 0, which is NaN in float division.
    /// </summary>
    public static float GetAverageScoreForDebug() {
        SaveData saveData = new SaveData();
        saveData.m_scoreQueue = new List<int>();

        string json = SaveDataManager.GetString("SCORE_QUEUE", string.Empty);

        if(!string.IsNullOrEmpty(json)) {
            JsonUtility.FromJsonOverwrite(json, saveData);
        }

        float t = saveData.m_scoreQueue.Sum();
        float c = saveData.m_scoreQueue.Count;
        float avg = t / c;
        
        return avg;
    }

    private float GetAveragedScore() {
        // With no history, the configured default queue stands in, so a default of [2,3,4,5]
        // averages to 3.5.
        if(m_saveData.m_scoreQueue.Count <= 0) {
            int[] defaultScoreQueue = GetDefaultScoreQueue();

            float e = defaultScoreQueue.Sum();
            e /= defaultScoreQueue.Length;

            return e;
        }

        float i = m_saveData.m_scoreQueue.Sum();
        float x = m_saveData.m_scoreQueue.Count;
        float avg = i / x;

        return avg;
    }

    private int GetQueueSize() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();

        return settings.aiSettings.scoreQueueLength;
    }

    private List<DrawItServerObject.DrawItGameSettings.AISettings.AIControl> GetAIForLevel() {
        List<DrawItServerObject.DrawItGameSettings.AISettings.AIControl> allAIControls = new List<DrawItServerObject.DrawItGameSettings.AISettings.AIControl>();

        // The rounded average is used as an index into aIControls, so scores and control indices
        // share one scale.
        int aveInt = Mathf.RoundToInt(GetAveragedScore());

        int maxSpread = GetAISettingLength();
        // With an average of 4, spreads of 1 and 2, and 10 controls, min is 3 and max is 6, both
        // kept within 0 to 9.
        int min = Mathf.Clamp(aveInt - GetMinSpreadForAI(), 0, maxSpread - 1);
        int max = Mathf.Clamp(aveInt + GetMaxSpreadForAI(), 0, maxSpread - 1);

        //Chance
        int worseValue = GetRandomChanceOfWorseAI();
        int betterValue = GetRandomChanceOfBetterAI();

        int rand;

        //Check to make sure we've played the minimum game count before using the chance
        int gameCount = SaveDataManager.GetInt("GAMES_PLAYED", 0);
        // Weaker or stronger opponents are only possible once the stored game count reaches the
        // configured minimum.
        bool useChance = gameCount >= NumberOfGamesNeededForRandomChance();

        for(int i=0; i<NUMBER_OF_OPPONENTS; i++) {
            // The integer Range excludes its upper bound, so rand runs from 0 to 100 and a chance
            // value of 10 succeeds on 10 of 101 rolls.
            rand = UnityEngine.Random.Range(0, 101);

            if(rand < worseValue && useChance) {
                allAIControls.Add(GetRandomControl(0, min));
            }
            else {
                // A second, independent roll, so a stronger opponent can only be chosen after the
                // weaker check has failed.
                rand = UnityEngine.Random.Range(0, 101);

                if(rand < betterValue && useChance) {
                    // maxSpread is one past the last index; GetRandomControl clamps it back to the
                    // last control.
                    allAIControls.Add(GetRandomControl(max, maxSpread));
                }
                else {
                    allAIControls.Add(GetRandomControl(min, max));
                }
            }
        }

        return allAIControls;
    }

    private void GameStarted() {
        List<DrawItServerObject.DrawItGameSettings.AISettings.AIControl> controlSettings = GetAIForLevel();

        int i = 0;
        foreach(AutoDrawingPlayer player in m_players) {
            // Assumes controlSettings holds at least as many entries as there are players.
            player.StartDrawing(controlSettings[i]);
            i++;
        }

        SetAIRandomCharacters();
    }

    class AIRandomCharactorSelection {
        public float weight;
        public InventoryItem inventoryItem;

        public AIRandomCharactorSelection(float _weight, InventoryItem _item) {
            weight = _weight;
            inventoryItem = _item;
        }
    }

    private static int SortAIRandomCharacters(AIRandomCharactorSelection p1, AIRandomCharactorSelection p2) {
        return p1.weight.CompareTo(p2.weight);
    }

    private void SetAIRandomCharacters() {
        List<AIRandomCharactorSelection> characterSelection = new List<AIRandomCharactorSelection>();

        List<InventoryItem> characters = InventoryItemManager.Instance.GetInventoryItemsByCategory("characters");

        foreach(InventoryItem item in characters) {
            ItemRarity rarity = InventoryItemManager.Instance.GetInventoryItemRarietyWithID(item.itemRarityID);

            // Rarity weight times a value in 0 to 1 gives the sort key, so a weight of 1 yields a
            // key from 0 to 1 and a weight of 10 yields one from 0 to 10. The ascending sort then
            // favours low weights.
            characterSelection.Add(new AIRandomCharactorSelection(rarity.weight * UnityEngine.Random.value, item));
        }

        characterSelection.Sort(SortAIRandomCharacters);
        
        // Players take the lowest keys in order, so no character is given to two players, but
        // there must be at least as many characters as players.
        for(int i=0; i<m_players.Count; ++i) {
            AIRandomCharactorSelection control = characterSelection[i];
            AutoDrawingPlayer player = m_players[i];

            // The as-cast gives null when the looked-up item is not a CharacterThemeAccessor.
            CharacterThemeAccessor theme = InventoryItemThemeManager.Instance.GetItemInformation(control.inventoryItem.clientID) as CharacterThemeAccessor;
            player.SetCharacter(theme);
        }
    }

    private void GameEvents_GameOver() {
        foreach(AutoDrawingPlayer player in m_players) {
            player.StopDrawing();
        }

        int score = GameScores.playerScore;

        List<ResultsScreen.ScoreCont> scoreData;

        //Score pos
        List<ResultsScreen.ScoreCont> scores = new List<ResultsScreen.ScoreCont>();
        // The player is added with isPlayer set so its place can be found after sorting.
        scores.Add(new ResultsScreen.ScoreCont(GameScores.playerScore, SaveDataManager.GetString("PLAYER_NAME", string.Empty), true, 1));
        scores.Add(new ResultsScreen.ScoreCont(GameScores.ai1Score, GameScores.ai1Name, false, 2));
        scores.Add(new ResultsScreen.ScoreCont(GameScores.ai2Score, GameScores.ai2Name, false, 3));
        scores.Add(new ResultsScreen.ScoreCont(GameScores.ai3Score, GameScores.ai3Name, false, 4));
        scoreData = scores;

        //Check to adjust score position based on settings for how ties are handled
        DrawItServerObject.DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();

        // Tie mode 0 sorts with SortByScoreLoseTie, 1 with SortByScoreWinTie, and any other value
        // with SortByScoreRandomTie.
        if(settings.levelCompleteSettings.playerPositionInTieMode == 0) {
            scoreData.Sort(ResultsScreen.SortByScoreLoseTie);
        }
        else if(settings.levelCompleteSettings.playerPositionInTieMode == 1) {
            scoreData.Sort(ResultsScreen.SortByScoreWinTie);
        }
        else {
            scoreData.Sort(ResultsScreen.SortByScoreRandomTie);
        }

        int playerPos = 0;
        for(int i = 0; i < scoreData.Count; ++i) {
            ResultsScreen.ScoreCont cont = scoreData[i];

            if(cont.isPlayer) {
                playerPos = i;
                break;
            }
        }

        // Turns the zero-based index into a 1-based finishing position.
        playerPos++;

        score = ResultsScreen.GetScore(playerPos, score);

        // HandlePlayerScoreGiven in this class receives this event, so each game over adds the
        // player's score to the queue and saves it.
        GameEvents.SendPlayerScoreGiven(GameScores.playerScore);
    }

    private int[] GetDefaultScoreQueue() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();
        return settings.aiSettings.defaultScoreQueue;
    }

    private int GetMinSpreadForAI() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();
        return settings.aiSettings.minSpreadForAI;
    }

    private int GetMaxSpreadForAI() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();
        return settings.aiSettings.maxSpreadForAI;
    }

    private int GetMinScoreToAddToQueue() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();
        return settings.aiSettings.minScoreForQueue;
    }

    private int GetMaxScoreToAddToQueue() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();
        return settings.aiSettings.maxScoreForQueue;
    }

    private int NumberOfGamesNeededForRandomChance() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();
        return settings.aiSettings.aiRandomChance.minNumberOfGames;
    }

    private int GetRandomChanceOfWorseAI() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();
        return settings.aiSettings.aiRandomChance.chanceOfWorseAI;
    }

    private int GetRandomChanceOfBetterAI() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();
        return settings.aiSettings.aiRandomChance.chanceOfBetterAI;
    }

    private int GetAISettingLength() {
        DrawItServerObject.DrawItGameSettings settings = GetSettings();
        return settings.aiSettings.aIControls.Length;
    }

    private DrawItServerObject.DrawItGameSettings.AISettings.AIControl GetRandomControl(int min, int max) {
        // Only max is clamped, and the +1 below makes it inclusive, so min 3 and max 6 pick an
        // index from 3 to 6.
        max = Mathf.Clamp(max, 0, GetAISettingLength() - 1);

        DrawItServerObject.DrawItGameSettings settings = GetSettings();

        int rand = UnityEngine.Random.Range(min, max + 1);

        return settings.aiSettings.aIControls[rand];
    }

    /// <summary>
    /// Called by every settings getter, so changed settings take effect on the next read.
    /// </summary>
    private DrawItServerObject.DrawItGameSettings GetSettings() {
        //Get Settings
        DrawItServerObject.DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();

        return settings;
    }

    /// <summary>
    /// The object serialized to and from the SCORE_QUEUE key.
    /// </summary>
    class SaveData {
        public List<int> m_scoreQueue;
    }
}
