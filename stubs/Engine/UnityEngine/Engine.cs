// Stand-in host API (not Unity API): registers scenes, boots, steps frames, feeds input, prints the console.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static readonly object printLock = new object();
        internal static Vector3 MousePosition;
        internal static int MouseDownFrame = -1;
        internal static int MouseUpFrame = -1;
        internal static readonly Dictionary<KeyCode, int> KeyDownFrames = new Dictionary<KeyCode, int>();
        internal static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();

        public static bool QuitRequested { get; internal set; }

        public static void Print(string line)
        {
            lock (printLock)
            {
                Console.Out.WriteLine(line);
                Console.Out.Flush();
            }
        }

        public static void RegisterScene(string name, Action build) => Runtime.scenes[name] = build;

        public static void Boot(string firstScene)
        {
            Runtime.mainThread = Thread.CurrentThread;
            Runtime.syncContext = Runtime.syncContext ?? new EngineSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(Runtime.syncContext);
            Runtime.RunInitializers();
            Runtime.RequestScene(firstScene);
            if (Runtime.pendingScene != null)
            {
                Runtime.pendingScene = null;
                Runtime.LoadSceneNow(firstScene);
                Runtime.holdPendingScene = true;
            }
        }

        public static void Step() => Runtime.Step();

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.frameDelta);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Runtime.Step();
                if (Environment.TickCount64 - LastAsyncActivity < 1000 || Networking.UnityWebRequest.inFlight > 0)
                {
                    Thread.Sleep(16);
                }
            }
        }

        public static GameObject Find(string nameOrPath)
        {
            foreach (Component c in Runtime.ActiveComponents())
            {
                if (c is Transform t && t.gameObject.activeInHierarchy)
                {
                    string path = PathOf(t);
                    if (path == nameOrPath || path.EndsWith("/" + nameOrPath))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        private static string PathOf(Transform t) => t.parentTransform == null ? t.name : PathOf(t.parentTransform) + "/" + t.name;

        public static void Key(KeyCode key) => KeyDownFrames[key] = Time.frameCount + 1;

        public static void SetKeyHeld(KeyCode key, bool held)
        {
            if (held)
            {
                KeysHeld.Add(key);
            }
            else
            {
                KeysHeld.Remove(key);
            }
        }

        public static void Dump()
        {
            foreach (GameObject root in Runtime.Roots())
            {
                DumpTree(root, 0);
            }
        }

        private static void DumpTree(GameObject go, int depth)
        {
            if (!go.activeSelf)
            {
                return;
            }
            var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name).Append(' ').Append(go.transform.DumpInfo());
            var parts = new List<string>();
            foreach (Component c in go.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                string info = c.DumpInfo();
                string state = c is Behaviour b && !b.enabled ? "disabled" : null;
                string detail = string.Join(" ", new[] { state, info }).Trim();
                parts.Add(c.GetType().Name + (detail.Length > 0 ? "(" + detail + ")" : ""));
            }
            if (parts.Count > 0)
            {
                line.Append(" [").Append(string.Join(", ", parts)).Append(']');
            }
            Print(line.ToString());
            foreach (Transform child in go.transform.children)
            {
                DumpTree(child.gameObject, depth + 1);
            }
        }

        public static void Reset()
        {
            Runtime.Reset();
            MousePosition = Vector3.zero;
            MouseDownFrame = -1;
            MouseUpFrame = -1;
            KeyDownFrames.Clear();
            KeysHeld.Clear();
            QuitRequested = false;
            Screen.Reset();
            Application.ClearQuitting();
            SceneManagement.SceneManager.ClearHandlers();
            DG.Tweening.TweenRunner.Clear();
        }

        /// <summary>Real time of the last finished web request or async continuation: Run keeps pace with real time for a second after it, and while requests are in flight.</summary>
        internal static long LastAsyncActivity;

        internal static void MoveMouseTo(Vector3 worldPoint)
        {
            Vector3 s = Camera.ToScreen(Camera.main, worldPoint);
            MousePosition = new Vector3(s.x, s.y, 0);
        }

        internal static void PressAt(Vector3 worldPoint)
        {
            MoveMouseTo(worldPoint);
            MouseDownFrame = Time.frameCount + 1;
            MouseUpFrame = Time.frameCount + 2;
        }

        internal static Vector3 ColliderCenter(GameObject go)
        {
            foreach (Collider2D c in go.GetComponents<Collider2D>())
            {
                if (c.enabled)
                {
                    Vector2 center = c.WorldCenter;
                    return new Vector3(center.x, center.y, go.transform.position.z);
                }
            }
            return go.transform.position;
        }
    }
}
