// Stand-in for UnityEngine.Mathf: float math helpers.
namespace UnityEngine
{
    /// <summary>
    /// Only Clamp of Unity's Mathf.
    /// </summary>
    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    }
}
