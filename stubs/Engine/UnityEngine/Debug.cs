// Stand-in for UnityEngine.Debug: log lines on the console ([log]/[warning]/[error]).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Engine.Print("[log] " + Text(message));

        public static void LogWarning(object message) => Engine.Print("[warning] " + Text(message));

        public static void LogError(object message) => Engine.Print("[error] " + Text(message));

        /// <summary>
        /// Public in Unity; here it prints only type, message and first stack line.
        /// </summary>
        internal static void LogException(Exception exception)
        {
            string at = (exception.StackTrace ?? "").Split('\n')[0].Trim();
            Engine.Print("[error] " + exception.GetType().Name + ": " + exception.Message + (at.Length == 0 ? "" : " (" + at + ")"));
        }
    }
}
