/*
 * Plays the movie that the pending MovieConfig describes and then moves on to another scene. Start
 * takes the config once, sets the buttons from its flags, points the VideoPlayer at a
 * StreamingAssets path or at the given URL, and starts playback. The natural end of the movie and
 * the skip button both lead to endMovie, which runs only once and then either shows restart and
 * continue or continues at once. Continuing and restarting follow either the current chapter's
 * action list or the scene names in the config.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using SelbeRio.Data;
using SelbeRio.Interface.InterfacePlayList;
using SelbeRio.Interface.Navigation;

namespace SelbeRio.Interface
{
    /// <summary>
    /// The "Movie" scene: plays the pending MovieConfig, then goes where it says.
    /// </summary>
    public class MoviePlayer : MonoBehaviour
    {
        public VideoPlayer videoPlayer;
        public GameObject skipButton;
        public GameObject backButton;
        public GameObject restartButton;
        public GameObject continueButton;
        public GameObject controlUI;

        /// <summary>
        /// Null when no movie is pending. Start then returns to the "Interface" scene without
        /// wiring any button or playing anything.
        /// </summary>
        private MovieConfig config;
        /// <summary>
        /// The first of the natural end and a skip sets this, so the second is ignored and
        /// navigation is not triggered twice.
        /// </summary>
        private bool ended = false;

        void Start()
        {
            restartButton.SetActive(false);
            continueButton.SetActive(false);
            config = MovieConfig.Consume();
            // Evaluated before the null check, so a missing config also hides the control UI.
            controlUI.SetActive(config != null && config.showControlUI);
            if (config == null)
            {
                skipButton.SetActive(false);
                backButton.SetActive(false);
                Navigator.getInstance().LoadLevel("Interface");
                return;
            }
            skipButton.SetActive(config.skipable);
            // Back needs somewhere to return to: with prevScene null or empty the button stays
            // hidden even when hideBackButton is false.
            backButton.SetActive(!config.hideBackButton && !string.IsNullOrEmpty(config.prevScene));
            skipButton.GetComponent<Button>().onClick.AddListener(endMovie);
            backButton.GetComponent<Button>().onClick.AddListener(goBack);
            restartButton.GetComponent<Button>().onClick.AddListener(restart);
            continueButton.GetComponent<Button>().onClick.AddListener(continueNavigation);

            if (config.type == MovieConfig.MovieType.STREAMING_ASSETS)
            {
                // For example, "c1l1.mp4" becomes the StreamingAssets folder path joined with
                // c1l1.mp4. Any other type uses targetMovie unchanged as the URL.
                videoPlayer.url = Path.Combine(Application.streamingAssetsPath, config.targetMovie);
            }
            else
            {
                videoPlayer.url = config.targetMovie;
            }
            // Audio track 0 gets the saved movie volume before playback begins.
            videoPlayer.SetDirectAudioVolume(0, SettingsFactory.Settings.MovieVolume);
            videoPlayer.loopPointReached += movieEnded;
            videoPlayer.Play();
        }

        private void movieEnded(VideoPlayer source)
        {
            endMovie();
        }

        /// <summary>
        /// The end of the movie or a skip: offers restart and continue, or continues at once.
        /// </summary>
        private void endMovie()
        {
            if (ended)
            {
                return;
            }
            ended = true;
            videoPlayer.Stop();
            skipButton.SetActive(false);
            // With showRestartAndContinue the scene waits on the two buttons. Otherwise navigation
            // follows straight away.
            if (config.showRestartAndContinue)
            {
                restartButton.SetActive(true);
                continueButton.SetActive(true);
                return;
            }
            continueNavigation();
        }

        private void goBack()
        {
            videoPlayer.Stop();
            // The back button is shown only when prevScene is non-empty, so this loads a named
            // scene.
            Navigator.getInstance().LoadLevel(config.prevScene);
        }

        /// <summary>
        /// In the play list, steps back to the action that led here and runs it again.
        /// </summary>
        private void restart()
        {
            restartButton.SetActive(false);
            continueButton.SetActive(false);
            if (config.useActionListForNavigation)
            {
                // Relies on currentIndex already pointing past the action that started this movie.
                // One step back makes ProccessAction handle that action again.
                ActionList.currentChapter.currentIndex--;
                ActionList.currentChapter.ProccessAction();
            }
            else
            {
                Navigator.getInstance().LoadLevel(config.prevScene);
            }
        }

        private void continueNavigation()
        {
            restartButton.SetActive(false);
            continueButton.SetActive(false);
            // The loading screen is requested before the navigation below starts the next load,
            // with its caption shown.
            if (config.useLoadingScreen)
            {
                Navigator.getInstance().ShowLoadingScreenTillNextScene(true);
            }
            if (config.useActionListForNavigation)
            {
                ActionList.currentChapter.ProccessAction();
            }
            else
            {
                Navigator.getInstance().LoadLevel(config.targetScene);
            }
        }
    }
}
