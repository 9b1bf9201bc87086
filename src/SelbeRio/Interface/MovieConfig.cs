/*
 * Hands movie playback settings from the code that starts a movie to the code that plays it,
 * through one static slot. Create overwrites the slot, Exists tells whether a config is waiting,
 * and Consume returns it and empties the slot. Only the latest Create is kept, so a second call
 * before Consume discards the first.
 */
using UnityEngine;

using SelbeRio.Data;
using SelbeRio.Events;
using SelbeRio.Interface.UI;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.Navigation;

namespace SelbeRio.Interface
{
    public class MovieConfig
    {
        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private MovieConfig() { }

        public enum MovieType
        {
            NORMAL,
            STREAMING_ASSETS
        }

        public string targetMovie = "";
        public string targetScene  = "";
        public string prevScene = "";
        public bool skipable = true;
        public bool useLoadingScreen = false;
        public bool showControlUI = false;
        public bool showRestartAndContinue = false;
        public bool useActionListForNavigation = false;
        public MovieType type = MovieType.NORMAL;
        public bool hideBackButton = false;

        private static MovieConfig lastInstance = null;

        /// <summary>
        /// Each parameter maps to the field of the same name, and the defaults match the field
        /// initialisers, so omitted arguments give the same values as a bare instance. Callers pass
        /// the values by position, so the parameter order must not change.
        /// </summary>
        public static void Create(
            string targetMovie,
            string targetScene = "",
            string prevScene = "",
            bool skipable = true,
            bool useLoadingScreen = false,
            bool showControlUI = false,
            bool showRestartAndContinue = false,
            bool useActionListForNavigation = false,
            MovieType type = MovieType.NORMAL,
            bool hideBackButton = false
        )
        {
            lastInstance = new MovieConfig();

            lastInstance.targetMovie = targetMovie;
            lastInstance.targetScene = targetScene;
            lastInstance.prevScene = prevScene;
            lastInstance.useLoadingScreen = useLoadingScreen;
            lastInstance.skipable = skipable;
            lastInstance.showControlUI = showControlUI;
            lastInstance.showRestartAndContinue = showRestartAndContinue;
            lastInstance.useActionListForNavigation = useActionListForNavigation;
            lastInstance.type = type;
            lastInstance.hideBackButton = hideBackButton;
        }

        /// <summary>
        /// Returns null when nothing was created since the last Consume, so a second call in a row
        /// gets null.
        /// </summary>
        public static MovieConfig Consume()
        {
            var tmp = lastInstance;
            lastInstance = null;
            return tmp;
        }

        public static bool Exists()
        {
            return lastInstance != null;
        }
    }
}
