// Stand-in for the engine: saved preferences, kept in a file so they survive a restart. The
// environment variable PLAYERPREFS_FILE names the file; tests give each run its own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _path;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "playerprefs.txt");

                if (path != _path)
                {
                    _path = path;
                    _values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
                        : new Dictionary<string, string>();
                }

                return _values;
            }
        }

        /// <summary>
        /// A value of another type gives the default, as in the engine.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value)
                ? value
                : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out string text) && text.Contains('.') && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value)
                ? value
                : defaultValue;
        }

        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Written with a point, so a float is never read back as an int.
        /// </summary>
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("0.0######", CultureInfo.InvariantCulture);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            string[] lines = Values.Select(pair => pair.Key + "=" + pair.Value).ToArray();
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            File.WriteAllLines(_path, lines);
        }

        /// <summary>
        /// A new start reads the file again, dropping what was set and not saved.
        /// </summary>
        internal static void Reload() => _path = null;
    }
}
