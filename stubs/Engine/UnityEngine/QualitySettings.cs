// Stand-in for UnityEngine.QualitySettings: three named levels (Low/Medium/High); the chosen level is kept in PlayerPrefs ("UnityGraphicsQuality") between runs.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private const string LevelKey = "UnityGraphicsQuality";

        public static string[] names => new[] { "Low", "Medium", "High" };

        /// <summary>The level kept by an earlier run, else High.</summary>
        public static int GetQualityLevel() => int.TryParse(PlayerPrefs.GetString(LevelKey), out int kept) ? kept : 2;

        public static void SetQualityLevel(int index) => PlayerPrefs.SetString(LevelKey, Mathf.Clamp(index, 0, names.Length - 1).ToString());
    }
}
