// Stand-in for UnityEngine (Unity engine): PlayerPrefs — ints, floats and strings kept in persistentDataPath/playerprefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    Load();
                }

                return store;
            }
        }

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data));
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            store.ints[key] = value;
            // Each SetInt, SetFloat, SetString, DeleteKey and DeleteAll writes the file at once,
            // whereas Unity keeps changes in memory until Save is called or the application quits.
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

        private static void Remove(string key)
        {
            Data.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }
    }
}
