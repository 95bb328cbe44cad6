using System.Collections.Generic;
using UnityEngine;

namespace Core.Localisation
{
    /// <summary>
    /// Texts by key from Resources/Strings, one "key=text" line each; an unknown key comes back as
    /// itself.
    /// </summary>
    public static class TextManager
    {
        private static Dictionary<string, string> s_texts;

        public static string Get(string key)
        {
            if (null == s_texts)
            {
                s_texts = new Dictionary<string, string>();
                foreach (string line in Resources.Load<TextAsset>("Strings").text.Split('\n'))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        s_texts[line.Substring(0, split)] = line.Substring(split + 1).Trim();
                    }
                }
            }
            return s_texts.TryGetValue(key, out string text) ? text : key;
        }
    }
}
