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

        /// <summary>
        /// Every set writes the whole file to disk at once in this stub, whereas Unity keeps
        /// changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, JToken value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key, string defaultValue)
        {
            JToken v = Values[key];
            return v != null && v.Type == JTokenType.String ? (string)v : defaultValue;
        }
        public static void Save()
        {
            JObject values = Values;
            File.WriteAllText(s_File, values.ToString(Formatting.Indented));
        }
    }
}
