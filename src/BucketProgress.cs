/*
 * Declares a progress storage bucket that names its save keys, registers each one as owned by this
 * bucket in a shared key-to-bucket lookup, and opts out of cloud save.
 */
using System.Collections.Generic;

public class BucketProgress : BucketBase
{
    /// <summary>
    /// Identifies the bucket itself through GetBucketKey; it is private and is not one of the
    /// registered value keys.
    /// </summary>
    private const string BUCKET_KEY = "BUCKET_WPROGRESS";

    public const string PLAYER_NAME = "PLAYER_NAME";

    public const string COMPLETED_FTUE = "COMPLETED_FTUE";

    public const string SCORE_QUEUE = "SCORE_QUEUE";

    public const string GAMES_PLAYED = "GAMES_PLAYED";

    public const string CHALLENGES_COMPLETED = "CHALLENGES_COMPLETED";

    public const string SKIPS_PASSED = "SKIPS_PASSED";

    public const string GACHA_FTUE_SEEN = "GACHA_FTUE_SEEN";

    public const string GACHA_HOME_SCREEN_AFFORD = "GACHA_HOME_SCREEN_AFFORD";

    public const string FINDING_PLAYERS_TIP_INDEX = "FINDING_PLAYERS_TIP_INDEX";

    public const string CURRENT_WORD_INDEX = "CURRENT_WORD_INDEX";

    public override string GetBucketKey()
    {
        return BUCKET_KEY;
    }

    /// <summary>
    /// Because Dictionary.Add throws on a repeated key, no other bucket may register these strings,
    /// and calling this twice on one dictionary fails.
    /// </summary>
    public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
        // Lets the base class register its keys before this bucket's own.
        base.AddKeys(keyBucketDict);

        // Add key here
        keyBucketDict.Add(PLAYER_NAME, this);
        keyBucketDict.Add(COMPLETED_FTUE, this);
        keyBucketDict.Add(SCORE_QUEUE, this);
        keyBucketDict.Add(GAMES_PLAYED, this);
        keyBucketDict.Add(CHALLENGES_COMPLETED, this);
        keyBucketDict.Add(SKIPS_PASSED, this);
        keyBucketDict.Add(GACHA_FTUE_SEEN, this);
        keyBucketDict.Add(GACHA_HOME_SCREEN_AFFORD, this);
        keyBucketDict.Add(FINDING_PLAYERS_TIP_INDEX, this);
        keyBucketDict.Add(CURRENT_WORD_INDEX, this);
    }

    /// <summary>
    /// Returns false in every case, excluding this bucket from cloud save.
    /// </summary>
    public override bool GetAllowsCloudSave()
    {
        return false;
    }
}
