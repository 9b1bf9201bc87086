// Stand-in for UnityEngine.Input: mouse and keyboard state set by the host (Engine).
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition => Engine.MousePosition;

        /// <summary>
        /// Only button 0 can ever report true here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.MouseDownFrame == Time.frameCount;

        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.MouseUpFrame == Time.frameCount;

        public static bool GetKeyDown(KeyCode key) => Engine.KeyDownFrames.TryGetValue(key, out int frame) && frame == Time.frameCount;

        public static bool GetKey(KeyCode key) => Engine.KeysHeld.Contains(key) || GetKeyDown(key);
    }
}
