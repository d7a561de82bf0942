// Part of the Unity engine stand-in: PlayerPrefs (the game keeps ints only) in "<data>/PlayerPrefs.json", written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads the JSON file once, on first use, and rewrites all of it through a temporary file on
    /// every SetInt; ClearCache makes the next use read it again.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> _store;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // Read lazily, so a test may point GAME_DATA elsewhere before Engine.Reset.
        private static Dictionary<string, int> Data
        {
            get
            {
                if (_store != null) return _store;
                _store = new Dictionary<string, int>();
                string file = FilePath;
                if (File.Exists(file))
                {
                    try { _store = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) ?? _store; }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message); }
                }
                return _store;
            }
        }

        internal static void ClearCache()
        {
            _store = null;
        }

        public static void SetInt(string key, int value)
        {
            Data[key] = value;
            string file = FilePath;
            string tmp = file + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tmp, file, true);
        }

        public static int GetInt(string key)
        {
            return Data.TryGetValue(key, out int v) ? v : 0;
        }

        public static bool HasKey(string key)
        {
            return Data.ContainsKey(key);
        }
    }
}
