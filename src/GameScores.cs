/// <summary>
/// Static scores for the player and three AI opponents, with the opponents' names. Reset zeroes the
/// four scores but keeps the names. AddAIScore adds one for opponent 1, 2 or 3 and ignores any
/// other number.
/// </summary>
public static class GameScores
{
    public static int playerScore;
    public static int ai1Score;
    public static int ai2Score;
    public static int ai3Score;
    public static string ai1Name;
    public static string ai2Name;
    public static string ai3Name;

    public static void Reset()
    {
        playerScore = ai1Score = ai2Score = ai3Score = 0;
    }

    public static void AddAIScore(int opponent)
    {
        switch (opponent)
        {
            case 1: ai1Score++; break;
            case 2: ai2Score++; break;
            case 3: ai3Score++; break;
        }
    }
}
