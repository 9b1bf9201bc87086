// Stand-in for UnityEngine.QualitySettings: three named levels (Low/Medium/High).
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int level = 2;

        public static string[] names => new[] { "Low", "Medium", "High" };

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, names.Length - 1);
    }
}
