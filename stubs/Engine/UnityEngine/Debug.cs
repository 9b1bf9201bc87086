// Stand-in for UnityEngine.Debug: log lines on the console ([log]/[warning]/[error]).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Engine.Print("[log] " + Text(message));

        public static void Log(object message, Object context) => Log(message);

        public static void LogWarning(object message) => Engine.Print("[warning] " + Text(message));

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message) => Engine.Print("[error] " + Text(message));

        public static void LogError(object message, Object context) => LogError(message);

        public static void LogException(Exception exception)
        {
            string at = null;
            foreach (string line in (exception.StackTrace ?? "").Split('\n'))
            {
                at = line.Trim();
                break;
            }
            Engine.Print("[error] " + exception.GetType().Name + ": " + exception.Message + (string.IsNullOrEmpty(at) ? "" : " (" + at + ")"));
        }
    }
}
