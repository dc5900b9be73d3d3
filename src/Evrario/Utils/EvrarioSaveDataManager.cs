/*
 * Adds three buckets to SaveDataManager's set and defines the market bucket, which claims a fixed
 * list of save keys.
 */
using System.Collections.Generic;
using Core.Utils;

namespace Evrario.Utils
{
    public class EvrarioSaveDataManager : SaveDataManager
    {
        public const string PLAYER_ID = "EVRARIO_PLAYER_ID";
        public const string FTUE_GROUP = "EVRARIO_FTUE_GROUP";
        public const string BANK = "EVRARIO_BANK";
        public const string INVENTORY = "EVRARIO_INVENTORY";
        public const string EQUIPPED = "EVRARIO_EQUIPPED";
        public const string STARTER_GIVEN = "EVRARIO_STARTER_GIVEN";

        protected override void CreateBuckets()
        {
            // The base buckets are created first, then the three added here.
            base.CreateBuckets();
            AddBucket(new BucketMarket(), false);
            AddBucket(new BucketSubscriptions(), false);
            AddBucket(new BucketPostcards(), false);
        }

        private class BucketMarket : BucketBase
        {
            public override string GetBucketKey()
            {
                return "BUCKET_EVRARIO_MARKET";
            }

            /// <summary>
            /// Registers each key against this bucket in the shared key-to-bucket dictionary.
            /// Dictionary.Add throws on a key that is already present, so no key here may be
            /// claimed by another bucket or listed twice.
            /// </summary>
            public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
            {
                base.AddKeys(keyBucketDict);
                // The list mixes the constants above with literal keys. Each entry, including the
                // one ending in an underscore, is added as that exact string.
                foreach (string key in new[] { PLAYER_ID, FTUE_GROUP, BANK, INVENTORY, EQUIPPED, STARTER_GIVEN, "VIDEO_REWARD_KEY_", "COLOR_BLIND_ON",
                    "last_offer_time", "repeat_shown_count", "repeat_cooldown_last_shown_time", "repeat_cooldown_boots_at_last_shown", "repeat_cooldown_sessions_at_last_shown" })
                {
                    keyBucketDict.Add(key, this);
                }
            }
        }
    }
}
