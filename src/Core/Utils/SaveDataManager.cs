using System.Collections.Generic;
using BucketDefinitions;
using EvrarioServer;
using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// Routes each save key to the bucket that registered it (others to a general bucket) and keeps
    /// every bucket in PlayerPrefs under its bucket key.
    /// </summary>
    public class SaveDataManager : MonoSingleton<SaveDataManager>
    {
        private class BucketGeneral : BucketBase
        {
            public override string GetBucketKey()
            {
                return "BUCKET_GENERAL";
            }
        }

        private List<BucketBase> m_buckets = new List<BucketBase>();
        private Dictionary<string, BucketBase> m_keyBucketDict = new Dictionary<string, BucketBase>();
        private BucketBase m_generalBucket = new BucketGeneral();

        private void Awake()
        {
            m_buckets.Add(new BucketClientAB());
            m_buckets.Add(new BucketOnboardingLevelSkip());
            m_buckets.Add(new BucketSubscriptions());
            m_buckets.Add(new BucketCrossPromotion());
            m_buckets.Add(new BucketAnalyticsUAEvents());
            m_buckets.Add(m_generalBucket);

            foreach (BucketBase bucket in m_buckets)
            {
                // Throws when a key is registered twice.
                bucket.AddKeys(m_keyBucketDict);
                bucket.FromData(PlayerPrefs.GetString(bucket.GetBucketKey()));
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value = Instance.GetBucket(key).GetValue(key);
            return null == value ? defaultValue : int.Parse(value);
        }

        public static void SetInt(string key, int value)
        {
            Instance.SetValue(key, value);
        }

        public static void SetBool(string key, int id, bool value)
        {
            Instance.SetValue(key + id, value);
        }

        public static void SetLong(string key, int id, long value)
        {
            Instance.SetValue(key + id, value);
        }

        /// <summary>
        /// Saves PlayerPrefs; with cloud, also sends each bucket that allows it to the server.
        /// </summary>
        public void Save(bool cloud)
        {
            PlayerPrefs.Save();
            foreach (BucketBase bucket in m_buckets)
            {
                if (cloud && bucket.GetAllowsCloudSave())
                {
                    CloudSaveServer.Upload(bucket.GetBucketKey(), bucket.ToData());
                }
            }
        }

        private BucketBase GetBucket(string key)
        {
            return m_keyBucketDict.TryGetValue(key, out BucketBase bucket) ? bucket : m_generalBucket;
        }

        private void SetValue(string key, object value)
        {
            BucketBase bucket = GetBucket(key);
            bucket.SetValue(key, value.ToString());
            PlayerPrefs.SetString(bucket.GetBucketKey(), bucket.ToData());
        }
    }
}
