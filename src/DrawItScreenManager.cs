/*
 * Maps each Screen value to a screen class name and asks the screen manager to replace every open
 * screen with that screen.
 */
using Core.Utils;

public static class DrawItScreenManager
{
    public enum Screen
    {
        START_SCREEN,
        FINDING_PLAYERS_SCREEN,
        GAME_SCREEN,
        RESULTS_SCREEN,
        GATCH_SCREEN,
        CUSTOMISATION_SCREEN,
        TUTORIAL_SCREEN,
        INTERACTIVE_TUTORIAL_SCREEN
    }

    /// <summary>
    /// This array must stay in the same order as the Screen enum, because the enum value is used as
    /// the index. GATCH_SCREEN maps to WordPacksScreen.
    /// </summary>
    private static readonly string[] s_classNames =
    {
        nameof(HomeScreen),
        nameof(FindingPlayersScreen),
        nameof(GameScreen),
        nameof(ResultsScreen),
        nameof(WordPacksScreen),
        nameof(DrawItCustomiseScreen),
        nameof(TutorialScreen),
        nameof(InteractiveTutorialScreen)
    };

    public static void ReplaceAllScreens(Screen screen)
    {
        MonoSingleton<UI.ScreenManager>.Instance.ReplaceAllScreens(s_classNames[(int)screen]);
    }
}
