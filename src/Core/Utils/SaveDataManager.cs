/*
 * Stores typed values as invariant-culture strings in a set of buckets. The buckets are built
 * lazily on the first read or write, and each one loads itself and registers the keys it owns in a
 * shared lookup. A value lives under key plus subKey, but its bucket is chosen by key alone. Every
 * bucket is saved and PlayerPrefs is then flushed on pause, on quit, or on an explicit Save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Core.XP;
using UnityEngine;

namespace Core.Utils
{
    public class SaveDataManager : MonoSingleton<SaveDataManager>
    {
        private readonly Dictionary<string, BucketBase> m_keyBuckets = new Dictionary<string, BucketBase>();
        private readonly List<BucketBase> m_buckets = new List<BucketBase>();
        private BucketBase m_defaultBucket;

        /// <summary>
        /// Overrides must add one bucket with isDefault set to true, because GetBucket calls this
        /// method again whenever m_defaultBucket is still null.
        /// </summary>
        protected virtual void CreateBuckets()
        {
            AddBucket(new BucketBase(), true);
            AddBucket(new BucketXP(), false);
            AddBucket(new Core.GDPR.BucketGDPR(), false);
        }

        // The default bucket takes every key that no bucket registered.
        protected void AddBucket(BucketBase bucket, bool isDefault)
        {
            bucket.Load();
            // Keys must be unique across buckets wherever a bucket registers them with
            // Dictionary.Add, as BucketXP does, because Add throws on a duplicate key.
            bucket.AddKeys(m_keyBuckets);
            m_buckets.Add(bucket);
            if (isDefault)
            {
                m_defaultBucket = bucket;
            }
        }

        public void Save()
        {
            foreach (BucketBase bucket in m_buckets)
            {
                bucket.Save();
            }
            // Flushes PlayerPrefs to disk only after every bucket has saved.
            PlayerPrefs.Save();
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                Save();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        // Buckets are created, and load from PlayerPrefs, on first use.
        private BucketBase GetBucket(string key)
        {
            if (m_defaultBucket == null)
            {
                CreateBuckets();
            }
            BucketBase bucket;
            return m_keyBuckets.TryGetValue(key, out bucket) ? bucket : m_defaultBucket;
        }

        private static string Get(string key, string subKey)
        {
            // Example: GetInt("XP_LEVEL", "x") finds the XP bucket through "XP_LEVEL" and then
            // reads "XP_LEVELx" from it.
            return Instance.GetBucket(key).Get(key + subKey);
        }

        private static void Set(string key, string subKey, IConvertible value)
        {
            // The invariant culture keeps the stored text the same on every device locale; for
            // example, true is stored as "True". A null value passes null on to the bucket.
            Instance.GetBucket(key).Set(key + subKey, value?.ToString(CultureInfo.InvariantCulture));
        }

        public static bool HasKey(string key, string subKey)
        {
            return Get(key, subKey) != null;
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return GetBool(key, "", defaultValue);
        }

        public static bool GetBool(string key, string subKey, bool defaultValue = false)
        {
            string value = Get(key, subKey);
            // The parse is strict: a stored string other than true or false, in any letter case,
            // throws FormatException instead of returning defaultValue.
            return value == null ? defaultValue : bool.Parse(value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return GetInt(key, "", defaultValue);
        }

        public static int GetInt(string key, string subKey, int defaultValue = 0)
        {
            string value = Get(key, subKey);
            // This parse is also strict. For example, SetLong(k, 3000000000) followed by GetInt(k)
            // throws OverflowException, and non-numeric text throws FormatException.
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static long GetLong(string key, long defaultValue)
        {
            string value = Get(key, "");
            return value == null ? defaultValue : long.Parse(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = null)
        {
            // Only a missing value falls back to defaultValue; an empty stored string is returned
            // as it is.
            return Get(key, "") ?? defaultValue;
        }

        public static void SetBool(string key, bool value)
        {
            Set(key, "", value);
        }

        public static void SetBool(string key, string subKey, bool value)
        {
            Set(key, subKey, value);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "", value);
        }

        public static void SetInt(string key, string subKey, int value)
        {
            Set(key, subKey, value);
        }

        public static void SetLong(string key, long value)
        {
            Set(key, "", value);
        }

        public static void SetLong(string key, string subKey, long value)
        {
            Set(key, subKey, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "", value);
        }
    }
}
