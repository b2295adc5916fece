// Stand-in for UnityEngine.PlayerPrefs (Unity engine): int/float/string values kept in one JSON file,
// PlayerPrefs.json in Application.persistentDataPath, written on every change and on Save.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static JObject s_Values;
        static string s_File;

        static JObject Values
        {
            get
            {
                string file = Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new JObject();
                    try { if (File.Exists(file)) s_Values = JObject.Parse(File.ReadAllText(file)); }
                    catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable " + file + ": " + e.Message); }
                }
                return s_Values;
            }
        }
        internal static void Unload() { s_Values = null; }

        static void Set(string key, JToken value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JToken v = Values[key];
            return v != null && (v.Type == JTokenType.Integer || v.Type == JTokenType.Float) ? (int)v : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            JToken v = Values[key];
            return v != null && (v.Type == JTokenType.Integer || v.Type == JTokenType.Float) ? (float)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JToken v = Values[key];
            return v != null && v.Type == JTokenType.String ? (string)v : defaultValue;
        }
        public static bool HasKey(string key) { return Values[key] != null; }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.RemoveAll(); Save(); }
        public static void Save()
        {
            JObject values = Values;
            File.WriteAllText(s_File, values.ToString(Formatting.Indented));
        }
    }
}
