/*
 * Plays rounds through the game screen: the finding-players screen, drawing and guessing, scoring,
 * clearing, skips, pausing, opponent strength and the data sent to the recogniser. StartRound
 * boots home, saves a forced pack and starts the game. It then calls the ribbon's start event
 * itself, as the tests also do for the other animation events. DrawWord reads stroke coordinates
 * from a templates file and draws them. Run advances time so that guesses, ads and popups can
 * arrive before their effects are checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Core.Localisation;
using Core.Utils;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>From home to the ribbon's start of the game, with the pack (if any) whose first words lead the pairs.</summary>
    private void StartRound(string forcedPack = "")
    {
        BootToHome();
        // The pack code is saved before start so that the word load picks it up.
        SaveDataManager.SetString(BucketWords.MUST_INCLUDE_WORD_PACK_CODE, forcedPack);
        Active<HomeScreen>().OnStartPressed();
        Assert.True(RunUntil(() => Active<GameScreen>() != null));
        Run(0.5f);
        // The ribbon's game-start animation event is called directly, after half a second on the
        // game screen.
        Active<Ribbon>().AnimEventGameStart();
    }

    /// <summary>Draws the recogniser stand-in's template of a label and lets the guess arrive.</summary>
    private static void DrawWord(string label)
    {
        // Each template line is a label followed by strokes, separated by bars. First throws if no
        // line begins with the label and a bar.
        string line = File.ReadLines(Path.Combine(Application.dataPath, "../stubs/TensorRun/android_asset/templates.txt")).First(l => l.StartsWith(label + "|"));
        foreach (string stroke in line.Split('|').Skip(1))
        {
            // A stroke's coordinates are split on spaces or commas, empty pieces are dropped, and
            // the rest are parsed as floats for Draw.
            Draw(stroke.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray());
        }
        Run(0.5f);
    }

    [Fact]
    public void FindingPlayersShowsTheNextTipNamesOpponentsAndLoadsThirtyWordsBeforeTheGame()
    {
        BootToHome();
        SaveDataManager.SetInt(BucketProgress.FINDING_PLAYERS_TIP_INDEX, 5); // past the four tips: wraps to the second
        SaveDataManager.SetString(BucketWords.MUST_INCLUDE_WORD_PACK_CODE, "pack_outdoors"); // leaves the 16 everyday words: 8 pairs
        var loadedAtFinish = new List<int>();
        // Records the word count at the moment loading ends, to show that all the words are loaded
        // by then.
        Action finished = () => loadedAtFinish.Add(DrawingDataParse.Instance.m_data.Count);
        GameEvents.LoadFinished += finished;
        Active<HomeScreen>().OnStartPressed();
        Run(0.2f);
        GameEvents.LoadFinished -= finished;
        // LoadFinished fires once within 0.2 s of start, with 30 words, which makes 15 pairs.
        Assert.Equal(new[] { 30 }, loadedAtFinish);
        Assert.Equal("cloud", DrawingDataParse.Instance.GetWordPair(8).word1);

        Assert.Equal(TextManager.Get("FindingPlayers.Tip2"), ((Text)Field(Active<FindingPlayersScreen>(), "m_tipText")).text);
        // The saved index moves on to 2 once the tip has been shown.
        Assert.Equal(2, SaveDataManager.GetInt(BucketProgress.FINDING_PLAYERS_TIP_INDEX, 0));
        string[] names = { GameScores.ai1Name, GameScores.ai2Name, GameScores.ai3Name };
        // The three opponent names are distinct, and each appears in the localised name list.
        Assert.Equal(3, names.Distinct().Count());
        Assert.All(names, n => Assert.Contains(n, TextManager.Get("FindingPlayers.OpponentNames")));
        Assert.Equal(30, DrawingDataParse.Instance.m_data.Count);
        Run(2.6f);
        // At 2.8 s after start the game screen is not up yet. By 3.2 s it is.
        Assert.Null(Active<GameScreen>());
        Run(0.4f);
        Assert.NotNull(Active<GameScreen>());
    }

    [Fact]
    public void ARightGuessScoresAndMovesOnWhileOpponentsScoreUntilTimeUpLeadsToResults()
    {
        StartRound("pack_animals"); // lion and pig lead the first two pairs
        Ribbon ribbon = Active<Ribbon>();

        DrawWord("lion");
        Active<RobotGuesser>().AnimEventCheckPrediction();
        // The prediction is checked through the robot's animation event. The matching lion scores
        // 1.
        Assert.Equal(1, Active<ScoreCounter>().GetScore());
        ribbon.AnimEventChangeWords();
        ribbon.AnimEventCanDrawAgain();
        // Changing words moves the ribbon to the second pair, which is led by Pig.
        Assert.Equal("Pig", ribbon.m_word1Text.text);
        DrawWord("pizza"); // no pack of this round holds it
        Assert.Equal("Pizza?", Active<RobotGuesser>().m_guessText.text);
        Active<RobotGuesser>().AnimEventCheckPrediction();
        // A guess outside the round's words is shown with a question mark and scores nothing.
        Assert.Equal(1, Active<ScoreCounter>().GetScore());

        // Running past the round's length brings TimeUp and stops the clock tick on audio channel
        // 2.
        Run(60f);
        Assert.NotNull(Active<TimeUp>());
        Assert.False(((Dictionary<int, AudioSource>)Field(Core.Audio.AudioManager.Instance, "m_channels"))[2].isPlaying); // the clock tick
        Assert.Equal(1, GameScores.playerScore);
        int[] ai = { GameScores.ai1Score, GameScores.ai2Score, GameScores.ai3Score };
        OpponentManager opponents = Active<OpponentManager>();
        // The opponents' on-screen scores must match GameScores, and more than one of the three
        // must have scored.
        Assert.Equal(ai, opponents.m_players.Select(p => p.GetComponentInChildren<ScoreCounter>().GetScore()));
        Assert.True(ai.Count(n => n > 0) > 1);
        // The player's score of 1 is queued and saved as JSON. The opponent test reads the same
        // SCORE_QUEUE.
        Assert.Equal("{\"m_scoreQueue\":[1]}", SaveDataManager.GetString("SCORE_QUEUE", string.Empty));
        Active<TimeUp>().AnimEventTriggerResults(); // an interstitial first, then the results
        Run(1.2f);
        Assert.NotNull(Active<ResultsScreen>());
    }

    [Fact]
    public void ClearAfterTheTutorialWaitsForAnInterstitialAndBeforeItClearsAtOnce()
    {
        StartRound();
        int clears = 0;
        GameEvents.ClearPressedDelegate count = () => clears++;
        GameEvents.ClearPressed += count;
        DrawWord("pizza");
        Active<CanvasWidget>().OnClearPressed();
        // The lines disappear at once, but ClearPressed waits for the interstitial. The popup is
        // up at 0.6 s and gone at 1.2 s, with one event.
        Assert.Empty(Active<DrawingArea>().GetComponentsInChildren<LineRenderer>());
        Run(0.6f);
        Assert.NotNull(Active<PopupClearInterstitial>());
        Assert.Equal(0, clears);
        Run(0.6f);
        Assert.Null(Active<PopupClearInterstitial>());
        Assert.Equal(1, clears);

        // With the tutorial marked incomplete, the clear event fires at once and no ad plays.
        SaveDataManager.SetBool("COMPLETED_FTUE", false);
        Active<CanvasWidget>().OnClearPressed();
        Assert.Equal(2, clears);
        Assert.False(AdNetwork.Advertisement.isShowing);
        GameEvents.ClearPressed -= count;
    }

    [Fact]
    public void SkipSpendsASkipOrWatchesAVideoAndOfflineShowsNoConnection()
    {
        StartRound();
        CanvasWidget canvas = Active<CanvasWidget>();
        Kangaroo kangaroo = Active<Kangaroo>();
        Ribbon ribbon = Active<Ribbon>();

        // A paid skip takes skips from 3 to 2, and the kangaroo plays Skipped. Its event, followed
        // by the ribbon's events, moves the ribbon to pair 1.
        canvas.OnSkipPressed();
        Assert.Equal(2, Balance("skip"));
        Assert.True(((UIAnimator)Field(kangaroo, "m_uiAnimator")).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Skipped"));
        kangaroo.AnimEventTriggerSkip();
        ribbon.AnimEventChangeWords();
        ribbon.AnimEventCanDrawAgain();
        Assert.Same(DrawingDataParse.Instance.GetWordPair(1), Field(ribbon, "m_currentWordPair"));

        // Spending the last 2 skips makes the next skip play a video instead.
        MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoBankTransaction("skip", -2, "test");
        canvas.OnSkipPressed();
        Assert.True(AdNetwork.Advertisement.isShowing);
        Run(1.2f);
        Assert.Null(Active<PopupClearInterstitial>()); // shown while the video played, closed with it
        // After the video, time scale is back at 1 and two skips are counted. Drawing stays off
        // until the ribbon's CanDrawAgain event.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, GameScreen.ANALYTICS_SKIPS_USED);
        Assert.False(canvas.IsDrawingEnabled());
        ribbon.AnimEventCanDrawAgain();

        // Offline, a skip shows PopupNoConnection and keeps drawing off until the popup is closed.
        Application.internetReachability = NetworkReachability.NotReachable;
        canvas.OnSkipPressed();
        Assert.False(canvas.IsDrawingEnabled());
        Active<PopupNoConnection>().OnClosePressed();
        Assert.True(canvas.IsDrawingEnabled());
    }

    [Fact]
    public void PausingAfterTheTutorialShowsThePausedPopupOnce()
    {
        StartRound();
        // Pause, resume, then pause again must give a single paused popup. Time stands at 0 until
        // that popup is closed.
        Engine.Pause(true);
        Engine.Pause(false);
        Engine.Pause(true);
        Run(0.1f);
        Assert.Single(Engine.Roots.SelectMany(r => r.GetComponentsInChildren<PopupPausedAfterSoftReset>()));
        Assert.Equal(0f, Time.timeScale);
        Active<PopupPausedAfterSoftReset>().OnClosePressed();
        Run(0.1f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OpponentControlsFollowTheClampedScoreQueueAndItsChances()
    {
        BootToHome();
        Active<HomeScreen>().OnStartPressed();
        Assert.True(RunUntil(() => Active<OpponentManager>() != null));
        OpponentManager manager = Active<OpponentManager>();
        DrawItServerObject.DrawItGameSettings.AISettings ai = DrawItGameSettingsManager.Instance.GetGameSettings().aiSettings;
        // GetAIForLevel is not public, so it is invoked by reflection. Each call returns a
        // collection of AI controls.
        MethodInfo choose = typeof(OpponentManager).GetMethod("GetAIForLevel", BindingFlags.NonPublic | BindingFlags.Instance);
        // Makes 100 calls and maps each returned control to its index in aIControls. Duplicates
        // are removed and the rest sorted, giving the set of indexes that can be picked.
        Func<int[]> picks = () => Enumerable.Range(0, 100).SelectMany(i => ((IEnumerable)choose.Invoke(manager, null)).Cast<object>())
            .Select(c => Array.IndexOf(ai.aIControls, c)).Distinct().OrderBy(i => i).ToArray();

        Assert.Equal(new[] { 0, 1, 2 }, picks()); // no games yet: the default queue's average 1, spread 1
        manager.LevelComplete(9);
        // A score of 9 is stored as 3, the top of the clamp.
        Assert.Equal("{\"m_scoreQueue\":[3]}", SaveDataManager.GetString("SCORE_QUEUE", string.Empty));
        for (int i = 0; i < 5; i++)
        {
            manager.LevelComplete(-4);
        }
        // Each -4 is stored as 0. Only the last 5 entries are kept, so the earlier 3 has been
        // pushed out.
        Assert.Equal("{\"m_scoreQueue\":[0,0,0,0,0]}", SaveDataManager.GetString("SCORE_QUEUE", string.Empty));
        // An all-zero queue narrows the picks to indexes 0 and 1.
        Assert.Equal(new[] { 0, 1 }, picks());

        ai.aiRandomChance.chanceOfWorseAI = 0;
        ai.aiRandomChance.chanceOfBetterAI = 101;
        SaveDataManager.SetInt(BucketProgress.GAMES_PLAYED, 2);
        // With 2 games played, the better-AI chance of 101 has no effect. At 3 games it shifts the
        // picks up by one, to indexes 1 to 3.
        Assert.Equal(new[] { 0, 1 }, picks());
        SaveDataManager.SetInt(BucketProgress.GAMES_PLAYED, 3);
        Assert.Equal(new[] { 1, 2, 3 }, picks());
        ai.aiRandomChance.chanceOfWorseAI = 101;
        // Setting the worse-AI chance to 101 as well leaves only index 0.
        Assert.Equal(new[] { 0 }, picks());
    }

    [Fact]
    public void TheDrawingReachesTheRecogniserAsSimplifiedStroke3Data()
    {
        StartRound();
        SetStatic(typeof(TensorFlow.AndroidTensorFlow), "numberOfRunningInfers", 1); // an inference in flight: the drawing waits for its answer
        Draw(100, 100, 150, 150, 200, 200, 250, 250, 300, 300);
        Draw(300, 100, 300, 200);
        Run(0.3f);

        double[] data = (double[])Static(typeof(TensorFlow.AndroidTensorFlow), "savedCall");
        // The data is stroke-3 triples of (dx, dy, pen lift), with offsets divided by 200. The
        // first stroke collapses to its ends, (100,100) and (300,300), giving (0,0,0) and (1,1,1).
        // The second stroke gives (300,100) - (300,300) = (0,-1,0), then (0,100/200,1) =
        // (0,0.5,1).
        Assert.Equal(new double[] { 0, 0, 0, 1, 1, 1, 0, -1, 0, 0, 0.5, 1 }, data.Select(d => Math.Round(d, 4)));
        TensorFlow.AndroidTensorFlow.SendInferResultEvent("[]");
        Run(0.1f);
        // The empty result ends the inference in flight, and a guess text is still shown.
        Assert.Equal(0, Static(typeof(TensorFlow.AndroidTensorFlow), "numberOfRunningInfers"));
        Assert.NotEqual(string.Empty, Active<RobotGuesser>().m_guessText.text);
    }
}
