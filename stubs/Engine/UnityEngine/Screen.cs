// Stand-in for UnityEngine.Screen: a 1920x1080 virtual screen.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Starts at 1920x1080; Unity reads the display.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset() => SetResolution(1920, 1080, true);
    }
}
