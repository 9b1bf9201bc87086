// Stand-in for UnityEngine.PlayerPrefs: string/int/float preferences kept as JSON in persistentDataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        /// <summary>
        /// Loaded from the file on first use: {"strings":{..},"ints":{..},"floats":{..}}.
        /// </summary>
        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null)
                    return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    using (var doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        foreach (var section in doc.RootElement.EnumerateObject())
                            foreach (var p in section.Value.EnumerateObject())
                                prefs[p.Name] = section.Name == "ints" ? p.Value.GetInt32()
                                    : section.Name == "floats" ? p.Value.GetSingle() : (object)p.Value.GetString();
                return prefs;
            }
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var options = new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = File.Create(FilePath))
            using (var w = new Utf8JsonWriter(stream, options))
            {
                w.WriteStartObject();
                foreach (string section in new[] { "strings", "ints", "floats" })
                {
                    w.WriteStartObject(section);
                    foreach (var p in Prefs)
                        if (p.Value is string && section == "strings")
                            w.WriteString(p.Key, (string)p.Value);
                        else if (p.Value is int && section == "ints")
                            w.WriteNumber(p.Key, (int)p.Value);
                        else if (p.Value is float && section == "floats")
                            w.WriteNumber(p.Key, (float)p.Value);
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
        }

        private static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }
    }
}
