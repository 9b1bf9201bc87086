// Stand-in for UnityEngine.Time: game time advanced 1/60 s per frame by the stand-in player loop.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Frames advance exactly 1/60 s here; Unity's deltaTime follows real frame time.
        /// </summary>
        internal const float frameDelta = 1f / 60f;
        private static double clock;

        public static float time { get; private set; }
        public static float deltaTime { get; internal set; } = frameDelta;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            clock += frameDelta;
            time = (float)clock;
            deltaTime = frameDelta;
        }

        internal static void Reset()
        {
            frameCount = 0;
            clock = 0;
            time = 0f;
            deltaTime = frameDelta;
        }
    }
}
