// Stand-in for the Unity engine's PlayerPrefs: kept in a plain file, so a saved game survives a
// restart of the program, as on a phone. The environment variable PLAYERPREFS_FILE names the file
// (default: .tlmn-playerprefs in the home folder). Not the engine; see README.md.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string loadedFrom;

        static string FilePath()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            return string.IsNullOrEmpty(path)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tlmn-playerprefs")
                : path;
        }

        /// <summary>Each line is "i" or "s", a tab, the key, a tab and the value.</summary>
        static Dictionary<string, string> Values()
        {
            string path = FilePath();
            if (path != loadedFrom)
            {
                loadedFrom = path;
                values.Clear();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] parts = line.Split('\t', 3);
                        if (parts.Length == 3) values[parts[0] + parts[1]] = parts[2];
                    }
                }
            }
            return values;
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key.Substring(0, 1) + "\t" + pair.Key.Substring(1) + "\t" + pair.Value);
            File.WriteAllLines(loadedFrom, lines);
        }

        static void Set(string kind, string key, string value)
        {
            Values().Remove((kind == "i" ? "s" : "i") + key);
            values[kind + key] = value;
            Save();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Values().TryGetValue("i" + key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set("i", key, value.ToString());
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values().TryGetValue("s" + key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set("s", key, value);
        }

        public static void DeleteKey(string key)
        {
            Values().Remove("i" + key);
            values.Remove("s" + key);
            Save();
        }
    }
}
