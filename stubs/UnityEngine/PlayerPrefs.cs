// Part of the Unity engine stand-in: PlayerPrefs kept in "<data>/PlayerPrefs.json", written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store _store;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // Read lazily, so a test may point GAME_DATA elsewhere before Engine.Reset.
        private static Store Data
        {
            get
            {
                if (_store != null) return _store;
                _store = new Store();
                string file = FilePath;
                if (File.Exists(file))
                {
                    try { _store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store(); }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message); }
                }
                return _store;
            }
        }

        internal static void ClearCache()
        {
            _store = null;
        }

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
            Save();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Store d = Data;
            return d.Ints.ContainsKey(key) || d.Floats.ContainsKey(key) || d.Strings.ContainsKey(key);
        }

        public static void Save()
        {
            string file = FilePath;
            string tmp = file + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tmp, file, true);
        }
    }
}
