// A stand-in for the Unity engine, not Unity's code: PlayerPrefs kept in PlayerPrefs.txt, a key=value line each.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        // The first read of a run loads what an earlier run saved.
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                        foreach (var line in File.ReadAllLines(FileName))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0) prefs[line.Substring(0, i)] = line.Substring(i + 1);
                        }
                }
                return prefs;
            }
        }

        public static void SetString(string key, string value) => Prefs[key] = value;
        public static string GetString(string key) => Prefs.TryGetValue(key, out var value) ? value : "";
        public static void SetFloat(string key, float value) => Prefs[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static float GetFloat(string key) =>
            float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0f;
        /// <summary>
        /// Unity also writes prefs when the application quits; this stub writes the file only when
        /// Save is called.
        /// </summary>
        public static void Save() => File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
    }
}
