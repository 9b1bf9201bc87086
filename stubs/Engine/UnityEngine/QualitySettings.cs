// Stand-in for UnityEngine.QualitySettings: three named levels (Low/Medium/High); the chosen level is kept in PlayerPrefs ("UnityGraphicsQuality") between runs.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private const string LevelKey = "UnityGraphicsQuality";

        private static int? level;

        public static string[] names => new[] { "Low", "Medium", "High" };

        /// <summary>Starts from the level kept by an earlier run, else High.</summary>
        public static int GetQualityLevel() => level ??= int.TryParse(PlayerPrefs.GetString(LevelKey), out int kept) ? kept : 2;

        public static void SetQualityLevel(int index)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
            PlayerPrefs.SetString(LevelKey, level.ToString());
        }
    }
}
