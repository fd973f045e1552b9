// Stand-in for UnityEngine's PlayerPrefs: ints, floats and strings in one JSON file, PlayerPrefs.json in
// Application.persistentDataPath; read on first use, written on Save and when the game quits (EngineLoop.Quit).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        // A PlayerPrefs.json that is not a valid JSON object makes JObject.Parse
                        // throw here, on the first PlayerPrefs call of the run; Unity's
                        // PlayerPrefs never read this file. Since values was already set to an
                        // empty dictionary, later calls then see no keys, and the next Save
                        // overwrites the file.
                        JObject json = JObject.Parse(File.ReadAllText(FilePath));
                        foreach (KeyValuePair<string, JToken> pair in json)
                        {
                            switch (pair.Value.Type)
                            {
                                case JTokenType.Integer:
                                    values[pair.Key] = pair.Value.Value<int>();
                                    break;
                                case JTokenType.Float:
                                    values[pair.Key] = pair.Value.Value<float>();
                                    break;
                                default:
                                    values[pair.Key] = pair.Value.Value<string>();
                                    break;
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string s ? s : defaultValue;
        }

        // "" when the key is missing, as Unity.
        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            if (values == null)
            {
                return;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        // Forgets what was read; the next use reads the file again (EngineLoop.Reset, EngineLoop.SaveDirectory).
        internal static void Unload()
        {
            values = null;
        }
    }
}
