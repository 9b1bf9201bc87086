// Stand-in for the engine's player: a console host that boots the game's scenes and plays them from typed commands.
using System;
using System.Linq;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string first = "DRM";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--seed" && i + 1 < args.Length)
                    UnityEngine.Random.InitState(int.Parse(args[++i]));
                else
                    first = args[i];
            }

            RegisterScenes();
            Engine.Boot(first);
            Engine.Step();

            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Engine.Print("> " + line);
                if (!Run(line))
                    break;
            }
            return 0;
        }

        public static void RegisterScenes()
        {
            foreach (MethodInfo method in typeof(Program).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                SceneAttribute scene = method.GetCustomAttribute<SceneAttribute>();
                if (scene != null)
                    Engine.RegisterScene(scene.Name, (Action)Delegate.CreateDelegate(typeof(Action), method));
            }
        }

        private static bool Run(string line)
        {
            string[] words = line.Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "quit":
                    return false;
                case "tree":
                    Engine.Dump();
                    return true;
                case "wait":
                    Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    return true;
                case "frames":
                    for (int i = int.Parse(rest); i > 0 && !Engine.QuitRequested; i--)
                        Engine.Step();
                    return true;
                case "load":
                    SceneManager.LoadScene(rest);
                    break;
                case "key":
                    Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    break;
                case "click":
                case "hover":
                    GameObject target = rest == "none" && words[0] == "hover" ? null : Find(rest);
                    if (target == null && rest != "none")
                        return true;
                    if (words[0] == "click")
                        Engine.Click(target);
                    else
                        Engine.Hover(target);
                    break;
                case "type":
                case "slide":
                    string[] parts = rest.Split(' ', 2);
                    GameObject field = Find(parts[0]);
                    if (field == null)
                        return true;
                    if (words[0] == "type")
                        Engine.Type(field, parts.Length > 1 ? parts[1] : "");
                    else
                        Engine.Slide(field, float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                default:
                    Engine.Print("[player] unknown command " + words[0]);
                    return true;
            }
            for (int i = 0; i < 3 && !Engine.QuitRequested; i++)
                Engine.Step();
            return true;
        }

        private static GameObject Find(string name)
        {
            GameObject go = Engine.Find(name);
            if (go == null)
                Engine.Print("[player] no object " + name);
            return go;
        }
    }
}
