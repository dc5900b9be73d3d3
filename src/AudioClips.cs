/// <summary>
/// Gives each audio clip name the game uses as a string constant equal to its own identifier, so
/// callers pass a checked name instead of a literal. When a name is passed to AudioManager, it is
/// loaded from Resources as Audio/ plus the name, so each value must match a clip file there.
/// </summary>
public static class AudioClips
{
    public const string AUDIO_BACK = "AUDIO_BACK";
    public const string AUDIO_SFX_CONFIRM = "AUDIO_SFX_CONFIRM";
    public const string AUDIO_SFX_NOT_NOW = "AUDIO_SFX_NOT_NOW";
    public const string CLEAR = "CLEAR";
    public const string CLOCK_TICK = "CLOCK_TICK";
    public const string CORRECT_ROBOT_GUESS = "CORRECT_ROBOT_GUESS";
    public const string COUNT_DOWN = "COUNT_DOWN";
    public const string DRAW = "DRAW";
    public const string ENTER_TEXT = "ENTER_TEXT";
    public const string FANFARE = "FANFARE";
    public const string GACHA_AWARDED = "GACHA_AWARDED";
    public const string GACHA_SPIN = "GACHA_SPIN";
    public const string GACHA_STOPPED = "GACHA_STOPPED";
    public const string MENU_MUSIC = "MENU_MUSIC";
    public const string ROBOT_GUESS = "ROBOT_GUESS";
    public const string SKIP = "SKIP";
    public const string TIME_UP = "TIME_UP";
    public const string TIME_UP2 = "TIME_UP2";
    public const string WORDS_IN = "WORDS_IN";
    public const string WORDS_TO_BOARD = "WORDS_TO_BOARD";
}
