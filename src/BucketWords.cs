/*
 * Groups three word-selection settings under one PlayerPrefs key and maps each name to this bucket
 * in the shared dictionary.
 */
using System.Collections.Generic;

public class BucketWords : BucketBase
{
    private const string BUCKET_KEY = "BUCKET_WORDS";

    /// <summary>
    /// Only this exact string is registered; the map gets no entry for longer names built from it.
    /// </summary>
    public const string TIMES_WORD_USED_ = "TIMES_WORD_USED_";

    public const string MUST_INCLUDE_WORD_PACK_CODE = "MUST_INCLUDE_WORD_PACK_CODE";

    public const string MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN = "MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN";

    public override string GetBucketKey()
    {
        return BUCKET_KEY;
    }

    public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
        base.AddKeys(keyBucketDict);

        keyBucketDict.Add(TIMES_WORD_USED_, this);
        keyBucketDict.Add(MUST_INCLUDE_WORD_PACK_CODE, this);
        keyBucketDict.Add(MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN, this);
    }
}
