/*
 * Stores the NEXT_VIP_COIN_TIME setting under its own PlayerPrefs key and maps that name to this
 * bucket in the dictionary passed in.
 */
using System.Collections.Generic;

public class BucketDrawItSubscription : BucketBase
{
    private const string BUCKET_KEY = "BUCKET_DRAWIT_SUBSCRIPTION";

    public const string NEXT_VIP_COIN_TIME = "NEXT_VIP_COIN_TIME";

    public override string GetBucketKey()
    {
        return BUCKET_KEY;
    }

    public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
        base.AddKeys(keyBucketDict);

        keyBucketDict.Add(NEXT_VIP_COIN_TIME, this);
    }
}
