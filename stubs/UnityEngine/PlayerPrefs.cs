// Stand-in for the Unity engine: PlayerPrefs, kept in the file Output/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// The path is relative to the working directory, so the prefs last between runs. Loaded on
    /// first use and written on every Set and Delete. A key holds one kind of value: a Get of
    /// another kind answers the default.
    /// </summary>
    public static class PlayerPrefs
    {
        const string k_Path = "Output/PlayerPrefs.json";

        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store s_Store;

        static Store store
        {
            get {
                if (s_Store == null) {
                    try {
                        if (File.Exists(k_Path))
                            s_Store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(k_Path));
                    } catch (Exception e) {
                        Debug.LogWarning("PlayerPrefs: " + k_Path + " could not be read (" + e.Message + "); starting empty.");
                    }
                    if (s_Store == null)
                        s_Store = new Store();
                }
                return s_Store;
            }
        }

        public static bool HasKey(string key)
        {
            return store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return store.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return store.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return store.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            store.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            store.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            store.strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            s_Store = new Store();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(k_Path));
            File.WriteAllText(k_Path, JsonConvert.SerializeObject(store, Formatting.Indented));
        }

        static void Remove(string key)
        {
            store.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }
    }
}
