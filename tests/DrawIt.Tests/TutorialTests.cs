/*
 * Drives the first-time tutorial variants end to end. Each test saves consent and an FTUE group,
 * reboots into that flow, and then steps through it by calling animation-event handlers, drawing
 * template strokes and advancing run time. After each step it checks the tutorial text against
 * localised keys. Completion is checked through the saved COMPLETED_FTUE flag and the
 * finding-players screen.
 */
using Core.Localisation;
using Core.Utils;
using Evrario.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// Start point of the short stroke drawn in the time-limit test.
    /// </summary>
    private const float X = 540, Y = 1000;

    // A player who gave consent and is in the given FTUE group, starting again.
    private void BootIntoTutorial(FTUEAB.FTUEGroupType scheme)
    {
        Boot();
        SetConsent(true);
        SaveDataManager.SetString(EvrarioSaveDataManager.FTUE_GROUP, JsonUtility.ToJson(new FTUEAB.FTUEGroup { scheme = scheme, code = "test" }));
        // Saving before Engine.Reset lets the second Boot start from the stored consent and group.
        SaveDataManager.Instance.Save();
        Engine.Reset();
        Boot();
    }

    private static string TutorialText()
    {
        // Reads the label from m_tutorialText through the Field helper.
        return ((Text)Field(Active<InteractiveTutorialScreen>(), "m_tutorialText")).text;
    }

    // Draws one stroke of template points, offset from the screen centre, and waits for the robot's guess.
    private static void DrawAndGuess(string guess, params float[] xy)
    {
        Draw(xy);
        // The guess label shows the word followed by a question mark, and this waits for it for up
        // to 5 seconds of run time.
        Assert.True(RunUntil(() => Active<RobotGuesser>().m_guessText.text == guess + "?", 5f), guess + " guessed");
    }

    /// <summary>
    /// Flat x,y pairs: APPLE holds 11 points and SOCK holds 7.
    /// </summary>
    private static readonly float[] APPLE = { 540, 1085, 652, 1044, 712, 940, 692, 822, 600, 746, 480, 746, 388, 822, 368, 940, 428, 1044, 536, 1083, 570, 1185 };
    private static readonly float[] SOCK = { 465, 1210, 615, 1210, 615, 935, 765, 850, 730, 710, 465, 800, 465, 1194 };

    [Fact]
    public void VideoTutorialEnablesPlayAfterItsAnimationAndCompletesTheFtue()
    {
        BootIntoTutorial(FTUEAB.FTUEGroupType.VIDEO);
        TutorialScreen screen = Active<TutorialScreen>();
        Button play = (Button)Field(screen, "m_playButton");
        // Play starts disabled and becomes interactable within 1.1 seconds of run time.
        Assert.False(play.interactable);
        Run(1.1f);
        Assert.True(play.interactable);

        screen.OnPlayPressed();
        // The completion flag is saved as soon as play is pressed, before the 0.2 seconds that
        // bring up finding players.
        Assert.True(SaveDataManager.GetBool("COMPLETED_FTUE"));
        Run(0.2f);
        Assert.NotNull(Active<FindingPlayersScreen>());
    }

    [Fact]
    public void InteractiveTutorialRunsBothHalvesIntoFindingPlayers()
    {
        BootIntoTutorial(FTUEAB.FTUEGroupType.INTERACTIVE_FULL);
        Assert.Equal(TextManager.Get("FTUE.DrawWord"), TutorialText());
        // The ribbon's animation event is called by hand to start the round before drawing.
        Active<Ribbon>().AnimEventGameStart();
        DrawAndGuess("Apple", APPLE);
        Assert.Equal(TextManager.Get("FTUE.GameWillGuess"), TutorialText());
        Active<RobotGuesser>().AnimEventCheckPrediction();
        Assert.Equal(TextManager.Get("FTUE.ScorePoints"), TutorialText());

        // After 2.1 seconds the second half begins with the word Sock.
        Run(2.1f);
        Assert.Equal(TextManager.Get("FTUE.DrawOne"), TutorialText());
        Assert.Equal("Sock", Active<Ribbon>().m_word2Text.text);
        DrawAndGuess("Sock", SOCK);
        Active<RobotGuesser>().AnimEventCheckPrediction();
        Assert.Equal(TextManager.Get("FTUE.Perfect"), TutorialText());
        Run(2.1f);
        Assert.True(SaveDataManager.GetBool("COMPLETED_FTUE"));
        Assert.NotNull(Active<FindingPlayersScreen>());
    }

    [Fact]
    public void WrongGuessesOrTheTimeLimitAskForClearAndClearResets()
    {
        BootIntoTutorial(FTUEAB.FTUEGroupType.INTERACTIVE_SECOND_HALF);
        Assert.Equal(TextManager.Get("FTUE.DrawOne"), TutorialText());
        Active<Ribbon>().AnimEventGameStart();
        DrawAndGuess("Apple", APPLE);
        Active<RobotGuesser>().AnimEventCheckPrediction();
        Assert.Equal(TextManager.Get("FTUE.GameWillGuess"), TutorialText());
        // A second prediction check on the Apple guess switches to FTUE.UseClear and turns drawing
        // off.
        Active<RobotGuesser>().AnimEventCheckPrediction();
        Assert.Equal(TextManager.Get("FTUE.UseClear"), TutorialText());
        Assert.False(Active<DrawingArea>().Enabled);

        // Clear returns the text to FTUE.DrawOne and turns drawing back on.
        Active<CanvasWidget>().OnClearPressed();
        Assert.Equal(TextManager.Get("FTUE.DrawOne"), TutorialText());
        Assert.True(Active<DrawingArea>().Enabled);
        Draw(X, Y, X + 50, Y);
        // The time limit falls between 19.5 and 20.1 seconds after this stroke: the text is not
        // yet UseClear at 19.5 seconds but is by 20.1 seconds.
        Run(19.5f);
        Assert.NotEqual(TextManager.Get("FTUE.UseClear"), TutorialText());
        Run(0.6f);
        Assert.Equal(TextManager.Get("FTUE.UseClear"), TutorialText());
    }
}
