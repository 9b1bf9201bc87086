/*
 * Base component for a mini-game scene that ends the game at most once, guarded by gameIsDead. die
 * records the end state, works out an outro movie name from the chapter index and the game number
 * in the scene name, and stops all sound. It then reports a gameOver analytics event, queues the
 * movie in MovieConfig, dispatches a movie navigation start and calls ProccessAction(true) on the
 * current chapter. Subclasses may override die.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

using SelbeRio.Events;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.Navigation;
using SelbeRio.Interface.UI;
using SelbeRio.Sound;
using SelbeRio.Common;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.Standalone;
using SelbeRio.Data;

namespace SelbeRio.Interface
{
    public class MainGameScript : MonoBehaviour
    {
        protected bool gameIsDead = false;

        public virtual void die(int state)
        {
            // A second call only logs a warning, so sound, analytics and navigation run once per
            // scene instance.
            if(gameIsDead)
            {
                Debug.LogWarning("Cannot call die more than 1 time!!!");
                return;
            }

            gameIsDead = true;
            DebugUtils.DebugBuildGameEndState.lastState = state;

            // The scene name must contain "game" followed by an integer. For example "cap2game3"
            // becomes "2game3" after removing "cap", splits into "2" and "3", and element 1 parses
            // to 3. A name without "game" or a number throws here.
            int gameNumber = int.Parse
            (
                SceneManager.GetActiveScene().name.Replace("cap", "").Split(new string[] { "game" }, StringSplitOptions.None)[1]
            );
            SoundManager.getInstance().StopAll();

            Analytics.CustomEvent("gameOver", new Dictionary<string, object>()
            {
                { "game", SceneManager.GetActiveScene().name },
                { "state", state }
            });

            // currentChapterIndex is zero-based, so index 0 gives chapter 1. With game 3 and state
            // 1 the movie is c1o3g.mp4, and any other state gives c1o3b.mp4.
            int chapter = InterfacePlayList.ActionList.currentChapterIndex + 1;

            String movie = "c" + chapter.ToString() + "o" + gameNumber.ToString();
            if(state == 1)
            {
                movie += "g";
            }
            else
            {
                movie += "b";
            }

            // Positional arguments: target scene Interface_Capitol, no previous scene, skipable,
            // loading screen on, no control UI, restart and continue shown, navigation through the
            // action list.
            MovieConfig.Create(
                movie + ".mp4",
                "Interface_Capitol",
                "",
                true, true, false,
                true, true
            );

            NavigationEventParams parms = new NavigationEventParams
            (
                NavigationEventParams.EventType.START,
                NavigationEventParams.NavigationTargetType.MOVIE,
                ""
            );
            NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(parms);
            InterfacePlayList.ActionList.currentChapter.ProccessAction(true);
        }
    }
}
