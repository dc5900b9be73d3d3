/*
 * Stores the GATCHAS_PURCHASED setting under its own PlayerPrefs key and maps that name to this
 * bucket; Add throws if the name is already mapped.
 */
using System.Collections.Generic;

public class BucketGatcha : BucketBase
{
    private const string BUCKET_KEY = "BUCKET_GATCHA";

    public const string GATCHAS_PURCHASED = "GATCHAS_PURCHASED";

    public override string GetBucketKey()
    {
        return BUCKET_KEY;
    }

    public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
        base.AddKeys(keyBucketDict);

        keyBucketDict.Add(GATCHAS_PURCHASED, this);
    }
}
