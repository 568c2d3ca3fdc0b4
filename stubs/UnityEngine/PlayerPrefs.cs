// Stand-in for UnityEngine.PlayerPrefs (Unity engine is not available here): in-memory keys for the process lifetime.
using System.Collections.Generic;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : "";
        public static void DeleteAll() => values.Clear();

        // Kept in memory only: nothing to write.
        public static void Save()
        {
        }
    }
}
