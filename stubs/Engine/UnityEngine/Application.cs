// Stand-in for UnityEngine.Application: quit/URL on the console, data paths, version, reachability.
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        /// <summary>
        /// Fixed at "1.0.0", unlike Unity, which returns the version set in the project's player
        /// settings.
        /// </summary>
        public static string version => "1.0.0";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".local", "share", "game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>With UNITY_WEB_ROOT set the web is that root, so it counts as reachable; else any network interface that is up.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WEB_ROOT")))
                {
                    return NetworkReachability.ReachableViaLocalAreaNetwork;
                }
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        return NetworkReachability.ReachableViaLocalAreaNetwork;
                    }
                }
                return NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// Unity ends the player after raising quitting; here a line is printed and
        /// Engine.QuitRequested is set instead.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
            Engine.Print("[quit]");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url) => Engine.Print("[url] " + url);

        internal static void ClearQuitting() => quitting = null;
    }
}
