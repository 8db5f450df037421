using System.Collections.Generic;
using System.IO;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Localization
{
    /// <summary>
    /// Looks up localized strings by key. The strings are read once from
    /// StreamingAssets/Localization/strings.txt: one "key=text" per line, blank lines and lines
    /// starting with '#' are skipped, and a "\n" in the text is kept as written.
    /// </summary>
    public class LocalizationManager : ApplicationSingleton<LocalizationManager>
    {
        private static Dictionary<string, string> _strings;

        /// <summary>
        /// The string for the key; "" for a key that has none.
        /// </summary>
        public string GetString(string key)
        {
            return GetStringInEditor(key);
        }

        /// <summary>
        /// Same lookup without an instance, for use outside play mode.
        /// </summary>
        public static string GetStringInEditor(string key)
        {
            if (_strings == null)
            {
                _strings = ReadStrings(Path.Combine(Application.streamingAssetsPath, "Localization", "strings.txt"));
            }

            // Unity serializes an unset key as "", so a null key is treated the same.
            return key != null && _strings.TryGetValue(key, out string text) ? text : "";
        }

        private static Dictionary<string, string> ReadStrings(string path)
        {
            var strings = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int separator = line.IndexOf('=');
                if (line.StartsWith("#") || separator < 0)
                {
                    continue;
                }

                strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1);
            }

            return strings;
        }
    }
}
