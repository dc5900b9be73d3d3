/*
 * Names a storage bucket "Postcards" and registers it under its own already_seen key in a shared
 * key-to-bucket lookup.
 */
using System.Collections.Generic;

public class BucketPostcards : BucketBase 
{
    private const string BUCKET_KEY = "Postcards";

	public const string ALREADY_SEEN = "already_seen";

	public BucketPostcards() : base()
    {
	}

	public override string GetBucketKey()
	{
		return BUCKET_KEY;
	}

	public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict) 
	{
		base.AddKeys(keyBucketDict);

		// Dictionary.Add throws if another bucket has already registered this key.
		keyBucketDict.Add(ALREADY_SEEN, this);
	}
}
