// Stands in for UnityEngine.PlayerPrefs: typed keys kept in a plain text file (one "type<TAB>key<TAB>value" line each).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, KeyValuePair<char, string>> values = new Dictionary<string, KeyValuePair<char, string>>();
        static string filePath;

        /// <summary>The file the preferences live in; setting it loads that file (missing file = no keys).</summary>
        internal static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values.Clear();
                if (value == null || !File.Exists(value))
                {
                    return;
                }
                foreach (string line in File.ReadAllLines(value))
                {
                    string[] p = line.Split('\t', 3);
                    if (p.Length == 3 && p[0].Length == 1)
                    {
                        values[p[1]] = new KeyValuePair<char, string>(p[0][0], p[2]);
                    }
                }
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string s = Get(key, 'i');
            return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string s = Get(key, 'f');
            return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }

        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

        /// <summary>The stored value of any type as text, or null when the key is missing.</summary>
        internal static string Raw(string key)
        {
            KeyValuePair<char, string> v;
            return values.TryGetValue(key, out v) ? v.Value : null;
        }

        static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }

        /// <summary>
        /// Every Set rewrites the whole file straight away, whereas Unity writes preferences to
        /// disk on Save or when the application quits.
        /// </summary>
        static void Set(string key, char type, string value)
        {
            values[key] = new KeyValuePair<char, string>(type, value);
            if (filePath == null)
            {
                return;
            }
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                sb.Append(kv.Value.Key).Append('\t').Append(kv.Key).Append('\t').Append(kv.Value.Value).Append('\n');
            }
            File.WriteAllText(filePath, sb.ToString());
        }
    }
}
