/*
 * Groups five subscription popup settings under one PlayerPrefs key and maps each name to this
 * bucket. Dictionary.Add throws if any of the names is already mapped.
 */
using System.Collections.Generic;

public class BucketSubscriptions : BucketBase
{
    private const string BUCKET_KEY = "BUCKET_SUBSCRIPTIONS";

    public const string FULL_SCREEN_LAST_SHOWN_TIME = "FULL_SCREEN_LAST_SHOWN_TIME";

    public const string TIMES_SHOWN_AUTO = "TIMES_SHOWN_AUTO";

    /// <summary>
    /// This value is lowercase, unlike its neighbours; lookups are case-sensitive, so callers must
    /// use this exact string.
    /// </summary>
    public const string SHOWN_ON_BOOT = "shown_on_boot";

    public const string SKIDDY_CAR_LAST_SHOWN_WINS = "SKIDDY_CAR_LAST_SHOWN_WINS";

    public const string SKIDDY_CAR_LOOPS_SHOWN = "SKIDDY_CAR_LOOPS_SHOWN";

    public override string GetBucketKey()
    {
        return BUCKET_KEY;
    }

    public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
        base.AddKeys(keyBucketDict);

        keyBucketDict.Add(FULL_SCREEN_LAST_SHOWN_TIME, this);
        keyBucketDict.Add(TIMES_SHOWN_AUTO, this);
        keyBucketDict.Add(SHOWN_ON_BOOT, this);
        keyBucketDict.Add(SKIDDY_CAR_LAST_SHOWN_WINS, this);
        keyBucketDict.Add(SKIDDY_CAR_LOOPS_SHOWN, this);
    }
}
