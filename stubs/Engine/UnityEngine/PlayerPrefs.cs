// Stand-in for UnityEngine.PlayerPrefs: string preferences kept as JSON in persistentDataPath/PlayerPrefs.json ({"strings":{..}}).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        /// <summary>Loaded from the file on first use.</summary>
        private static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(FilePath))["strings"]
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static string GetString(string key) => Prefs.TryGetValue(key, out string v) ? v : "";

        public static void SetString(string key, string value)
        {
            Prefs[key] = value ?? "";
            // The file is written on every set, whereas Unity writes prefs on PlayerPrefs.Save or
            // on quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new { strings = Prefs }));
        }
    }
}
