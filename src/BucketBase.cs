using System;
using System.Collections.Generic;
using System.Linq;

namespace BucketDefinitions
{
    /// <summary>
    /// A group of save keys stored together under the bucket's key; each bucket registers its keys
    /// in AddKeys.
    /// </summary>
    public abstract class BucketBase
    {
        private Dictionary<string, string> m_values = new Dictionary<string, string>();

        public abstract string GetBucketKey();

        public virtual bool GetAllowsCloudSave()
        {
            return true;
        }

        public virtual void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
        {
        }

        public string GetValue(string key)
        {
            m_values.TryGetValue(key, out string value);
            return value;
        }

        public void SetValue(string key, string value)
        {
            m_values[key] = value;
        }

        /// <summary>
        /// One "key=value" line a value.
        /// </summary>
        public string ToData()
        {
            return string.Join("\n", m_values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public void FromData(string data)
        {
            foreach (string line in data.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                int split = line.IndexOf('=');
                m_values[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }
    }
}
