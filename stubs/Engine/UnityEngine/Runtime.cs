// Stand-in for the engine's player loop: objects, lifecycle, destroy queue, scenes and frames (engine-internal).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool building;
        internal static string activeScene = "";
        internal static string pendingScene;
        /// <summary>A scene asked for while the first one loads comes in after that scene's first frame, as in the engine.</summary>
        internal static bool holdPendingScene;
        internal static Thread mainThread;
        internal static EngineSynchronizationContext syncContext;
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<(Object target, float due)> timedDestroy = new List<(Object, float)>();
        private static float fixedAccumulator;

        internal static void CheckMainThread()
        {
            if (mainThread != null && Thread.CurrentThread != mainThread)
            {
                throw new UnityException("Internal_CreateGameObject can only be called from the main thread.");
            }
        }

        internal static List<GameObject> Roots() => objects.FindAll(go => go.transform.parentTransform == null);

        internal static List<Component> ActiveComponents()
        {
            var list = new List<Component>();
            foreach (GameObject root in Roots())
            {
                list.AddRange(root.GetComponentsInChildren<Component>());
            }
            return list;
        }

        private static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabledFlag;

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!req.type.IsAbstract && go.GetComponent(req.type) == null)
                {
                    AddComponent(go, req.type);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (!building && go.activeInHierarchy)
            {
                Wake(c);
            }
            return c;
        }

        private static void Wake(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Send(c, "Awake");
            }
            if (!c.destroyed && !c.onEnabled && IsEnabled(c) && c.owner.activeInHierarchy)
            {
                c.onEnabled = true;
                Messages.Send(c, "OnEnable");
            }
        }

        internal static void WakeTree(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Wake(c);
                if (!go.activeInHierarchy)
                {
                    return;
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                WakeTree(child.gameObject);
            }
        }

        private static void SleepTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.onEnabled)
                {
                    c.onEnabled = false;
                    Messages.Send(c, "OnDisable");
                }
            }
            Coroutine.StopFor(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelfFlag)
                {
                    SleepTree(child.gameObject);
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            Refresh(go, was);
        }

        /// <summary>Wakes or puts to sleep an object whose active-in-hierarchy state changed from was.</summary>
        internal static void Refresh(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was && !now)
            {
                SleepTree(go);
            }
            else if (!was && now)
            {
                WakeTree(go);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value)
            {
                return;
            }
            b.enabledFlag = value;
            if (b.destroyed || b.owner == null || !b.awoken || !b.owner.activeInHierarchy)
            {
                return;
            }
            if (value && !b.onEnabled)
            {
                b.onEnabled = true;
                Messages.Send(b, "OnEnable");
            }
            else if (!value && b.onEnabled)
            {
                b.onEnabled = false;
                Messages.Send(b, "OnDisable");
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                timedDestroy.Add((obj, Time.time + t));
            }
            else
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyObject(go);
            }
            else
            {
                var c = (Component)obj;
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c.onEnabled)
            {
                c.onEnabled = false;
                Messages.Send(c, "OnDisable");
            }
            if (c.awoken)
            {
                Messages.Send(c, "OnDestroy");
            }
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Coroutine.StopAll(mb);
            }
        }

        private static void DestroyObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyObject(child.gameObject);
            }
            go.transform.parentTransform?.children.Remove(go.transform);
            objects.Remove(go);
            go.destroyed = true;
        }

        private static void FlushDestroys()
        {
            for (int i = timedDestroy.Count - 1; i >= 0; i--)
            {
                if (Time.time + 1e-4f >= timedDestroy[i].due)
                {
                    pendingDestroy.Add(timedDestroy[i].target);
                    timedDestroy.RemoveAt(i);
                }
            }
            for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void RequestScene(string name)
        {
            if (name == null || !scenes.ContainsKey(name))
            {
                Engine.Print("[error] Scene '" + name + "' couldn't be loaded");
                return;
            }
            Engine.Print("[scene] " + name);
            pendingScene = name;
        }

        internal static void LoadSceneNow(string name)
        {
            foreach (GameObject root in Roots())
            {
                if (!root.persistent)
                {
                    DestroyObject(root);
                }
            }
            activeScene = name;
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject root in Roots())
            {
                WakeTree(root);
            }
            SceneManager.RaiseLoaded(name);
        }

        private static void SendAll(string message)
        {
            foreach (Component c in ActiveComponents())
            {
                if (!c.destroyed && c.started && IsEnabled(c) && c.owner.activeInHierarchy)
                {
                    Messages.Send(c, message);
                }
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (Component c in ActiveComponents())
                {
                    if (!c.destroyed && c.awoken && !c.started && IsEnabled(c) && c.owner.activeInHierarchy)
                    {
                        c.started = true;
                        any = true;
                        Messages.Send(c, "Start");
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        internal static void Step()
        {
            Time.BeginFrame();
            if (pendingScene != null && !holdPendingScene)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
            holdPendingScene = false;
            RunStarts();
            fixedAccumulator += Time.frameDelta;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = Time.frameDelta;
            }
            SendAll("Update");
            Coroutine.RunAll(false);
            Invocation.RunAll();
            DG.Tweening.TweenRunner.Tick(Time.deltaTime);
            SendAll("LateUpdate");
            Coroutine.RunAll(true);
            FlushDestroys();
            syncContext?.Drain();
        }

        internal static void RunInitializers()
        {
            foreach (Assembly asm in GameAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type == null)
                    {
                        continue;
                    }
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every marked static method is called here whatever load type its
                        // attribute names, unlike Unity, which times each call by that load type.
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                        {
                            Messages.Call(null, m, null);
                        }
                    }
                }
            }
        }

        private static bool IsFramework(string name) => name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("netstandard")
            || name.StartsWith("mscorlib") || name.StartsWith("xunit") || name.StartsWith("testhost") || name.StartsWith("NuGet");

        private static List<Assembly> GameAssemblies()
        {
            var result = new List<Assembly>();
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            if (Assembly.GetEntryAssembly() != null)
            {
                queue.Enqueue(Assembly.GetEntryAssembly());
            }
            while (queue.Count > 0)
            {
                Assembly asm = queue.Dequeue();
                string name = asm.GetName().Name;
                if (asm.IsDynamic || IsFramework(name) || !seen.Add(name))
                {
                    continue;
                }
                result.Add(asm);
                foreach (AssemblyName reference in asm.GetReferencedAssemblies())
                {
                    if (!IsFramework(reference.Name) && !seen.Contains(reference.Name))
                    {
                        try
                        {
                            queue.Enqueue(Assembly.Load(reference));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return result;
        }

        internal static void Reset()
        {
            foreach (GameObject root in Roots())
            {
                DestroyObject(root);
            }
            objects.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            Coroutine.running.Clear();
            Invocation.pending.Clear();
            Physics2D.ClearContacts();
            building = false;
            activeScene = "";
            pendingScene = null;
            holdPendingScene = false;
            fixedAccumulator = 0f;
            mainThread = null;
            syncContext?.Clear();
            Time.Reset();
        }
    }
}
