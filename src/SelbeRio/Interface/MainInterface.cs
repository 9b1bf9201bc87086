/*
 * Runs the main menu scene. Awake copies full-version ownership into the static ownsGame, shows
 * the buy button only to non-owners and subscribes to settings changes. Start either stops at a
 * failed medium check, hands over to the intro movie on the first run, or wires the version
 * indicator and the settings, contents and buy panels. activeCanvas holds the panel currently
 * shown: the buy, contents and settings handlers hide the previous one first, and closing any
 * panel clears it after two frames. Message-box answers quit, open the update link, or keep or
 * revert a resolution change.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using SelbeRio.Data;
using SelbeRio.Common;
using SelbeRio.Sound;
using SelbeRio.Events;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.UI;
using SelbeRio.Interface.Standalone;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.Navigation;

namespace SelbeRio.Interface
{
    public class MainInterface : MonoBehaviour
    {
        public GameObject cuprinsButton;
        public GameObject settingsButton;
        public SettingsCanvas settingsCanvas;
        public MessageBox messageBox;
        public CuprinsCanvas cuprinsCanvas;
        public GameObject versionIndicator;
        /// <summary>
        /// Static, so it keeps its value across scene loads; settingsChange compares against it to
        /// catch the moment OwnsFullVersion becomes true.
        /// </summary>
        public static bool ownsGame = false;
        public ISettings settings;
        public bool hasIntro = true;
        public bool introIsOffline = false;
        /// <summary>
        /// Null when no panel is open. It is set by every open handler and cleared by answers and
        /// by doUIElementClosed.
        /// </summary>
        [HideInInspector] public InterfaceCanvasElement activeCanvas;
        /// <summary>
        /// Filled in resolutionChangeRequested and read only in resolutionAnswer, so a revert
        /// restores the resolution read before the change.
        /// </summary>
        private Resolution oldResolution;
        public BuyBox buyBox;
        public GameObject buyButton;
        public AudioClip[] interfaceSounds;

        void Awake()
        {
            CapButton.isIntroOffline = introIsOffline;
            settings = SettingsFactory.Settings;

            // -1 marks no chapter as current while the menu is shown.
            InterfacePlayList.ActionList.currentChapterIndex = -1;

            ownsGame = settings.OwnsFullVersion;
            buyButton.SetActive(!ownsGame);

            settings.SettingsChanged += settingsChange;
            buyButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += showBuyBox;
        }

        /// <summary>
        /// Detaches the Awake subscription so the settings object stops calling into this destroyed
        /// component.
        /// </summary>
        void OnDestroy()
        {
            settings.SettingsChanged -= settingsChange;
        }

        private void noSecurityMessageBoxAnswer(MessageBox.MessageBoxButton pressed)
        {
            Application.Quit();
        }

        /// <summary>
        /// Passes CLICK because showBuyBox ignores every other event type.
        /// </summary>
        public void showDemoBox()
        {
            showBuyBox(null, MouseEventType.CLICK);
        }

        /// <summary>
        /// Handles one settings key per call. OWNS_FULL_VERSION loads the DRM scene only on the
        /// false-to-true change, because ownsGame is set before the load. Each volume key copies
        /// its value to the sound layer of the same name.
        /// </summary>
        private void settingsChange(SettingsType type)
        {
            if(type == SettingsType.OWNS_FULL_VERSION)
            {
                if(settings.OwnsFullVersion && ownsGame == false)
                {
                    ownsGame = true;
                    Debug.Log("Loading: DRM");
                    SceneManager.LoadScene("DRM");
                }
            }
            if(type == SettingsType.BACKGROUND_VOLUME)
            {
                SoundManager.getInstance().getLayerByName("BACKGROUND").Volume = settings.backgroundVolume;
            }
            if(type == SettingsType.SFX_VOLUME)
            {
                SoundManager.getInstance().getLayerByName("SFX").Volume = settings.sfxVolume;
            }
            if(type == SettingsType.VOICE_VOLUME)
            {
                SoundManager.getInstance().getLayerByName("VOICE").Volume = settings.voiceVolume;
            }
        }

        public void Start()
        {
            Navigator.getInstance();

            // alreadyChecked short-circuits, so checkSecurity runs only while no check is
            // recorded. On failure Start returns with no buttons wired, and any answer to the box
            // quits the application.
            if(!Security.alreadyChecked && !Security.checkSecurity())
            {
                // We have no medium, close the app.
                activeCanvas = messageBox;
                messageBox.Activate(MessageBox.MessageBoxType.OK, "Vă rugăm să introduceţi CD-ul şi să reporniţi aplicaţia.", 0);
                messageBox.MessageBoxButtonPressed += noSecurityMessageBoxAnswer;
                return;
            }
            // On the first run with an intro, Start returns here before adding sounds or wiring
            // buttons; that setup happens on a later Start, once playedIntro is true.
            if(!settings.playedIntro && hasIntro)
            {
                openIntro();
                return;
            }
            
            SoundManager.getInstance().addSounds(interfaceSounds, SoundManager.getInstance().getLayerByName("VOICE"));

            if(versionIndicator != null)
            {
                // The indicator is clicked through a Button if it has one, otherwise through
                // MouseEventSystem. promptForUpdate, true after an accepted update and false after
                // a declined one, decides whether the question is asked right away.
                if(VersionCheck.State == VersionCheckState.NEWER_ON_SERVER)
                {
                    versionIndicator.SetActive(true);
                    var b = versionIndicator.GetComponent<Button>();
                    if(b != null)
                    {
                        b.onClick.AddListener(doUpdateClick);
                    }
                    else
                    {
                        versionIndicator.GetOrAddComponent<MouseEventSystem>().MouseEvent += versionMouseEvent;
                    }

                    if(settings.promptForUpdate)
                    {
                        doUpdateClick();
                    }
                }
                else
                {
                    versionIndicator.SetActive(false);
                }
            }
            if(settingsButton != null && settingsCanvas != null)
            {
                settingsButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += settingsButtonClick;
                settingsCanvas.ElementClosed += uiElementClosed;
            }
            if(cuprinsCanvas != null)
            {
                cuprinsCanvas.ElementClosed += uiElementClosed;
            }
            // Unlike the other references, buyBox and buyButton are used without a null check and
            // must be assigned in the scene.
            buyBox.ElementClosed += uiElementClosed;
            if(cuprinsButton != null)
            {
                cuprinsButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += cuprinsClicked;
            }

            // A one-shot flag: it is cleared before the buy box opens, so a later Start does not
            // reopen the box.
            if(InterfacePlayList.ActionList.trialEnd)
            {
                InterfacePlayList.ActionList.trialEnd = false;
                showBuyBox(null, MouseEventType.CLICK);
            }
        }

        private void openIntro()
        {
            // The intro is queued only when no scene load is pending; otherwise
            // checkLoadedForIntro waits and retries. playedIntro is set before the dispatch so the
            // intro plays once, and on mobile an offline intro is read from streaming assets.
            if(Navigator.getInstance().sceneToLoad == "")
            {
                var mType = MovieConfig.MovieType.NORMAL;

                if(Application.isMobilePlatform && introIsOffline)
                {
                    mType = MovieConfig.MovieType.STREAMING_ASSETS;
                }
                MovieConfig.Create("intro.mp4", "Interface", "Interface", true, true, false, false,  false, mType);

                settings.playedIntro = true;
                NavigationEventParams parms = new NavigationEventParams
                (
                    NavigationEventParams.EventType.START,
                    NavigationEventParams.NavigationTargetType.MOVIE,
                    "intro"
                );
                NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(parms);
                return;
            }
            StartCoroutine(checkLoadedForIntro());
        }

        private IEnumerator checkLoadedForIntro()
        {
            // Checks once at the end of every frame; if sceneToLoad never empties, the coroutine
            // never finishes.
            while(Navigator.getInstance().sceneToLoad != "")
            {
                yield return new WaitForEndOfFrame();
            }
            openIntro();
        }

        private void doAutoPlay(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.CLICK)
            {
                if(Navigator.getInstance().sceneToLoad == "")
                {
                    // A player without the full version is reset to chapter 0, action 0 before
                    // playing, so play stays in the first chapter.
                    if(!SaveDataManager.getInstance().OwnsFullVersion && InterfacePlayList.ActionList.currentChapterIndex != 0)
                    {
                        InterfacePlayList.ActionList.currentChapterIndex = 0;
                        InterfacePlayList.ActionList.currentChapter.currentIndex = 0;
                    }
                    InterfacePlayList.ActionList.currentChapter.ProccessAction(false);
                }
            }
        }

        private void versionMouseEvent(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.CLICK)
            {
                doUpdateClick();
            }
        }

        private void doUpdateClick()
        {
            activeCanvas = messageBox;
            messageBox.Activate(MessageBox.MessageBoxType.YES_NO, "Dorești să descarci ultima versiune? (Applicația se va închide.)", 0);
            messageBox.MessageBoxButtonPressed += updateDownloadAnswer;
        }

        private void updateDownloadAnswer(MessageBox.MessageBoxButton pressed)
        {
            activeCanvas = null;

            // Yes keeps promptForUpdate on, opens the update URL and quits. Any other answer turns
            // the prompt off, so Start will not ask automatically next time.
            if(pressed == MessageBox.MessageBoxButton.YES)
            {
                settings.promptForUpdate = true;
                Application.OpenURL(VersionCheck.updateURL);
                Application.Quit();
                return;
            }
            settings.promptForUpdate = false;
        }

        public void showBuyBox(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.CLICK)
            {
                // Hides the open panel, then turns off mouse capture in MouseEventProccessor while
                // the buy box is up; doUIElementClosed turns it back on when any panel closes.
                if(activeCanvas != null)
                {
                    activeCanvas.gameObject.SetActive(false);
                }
                MouseEventProccessor.Instance.captureEvents = false;
                activeCanvas = buyBox;
                buyBox.Activate();
            }
        }

        private void cuprinsClicked(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.CLICK)
            {
                if(activeCanvas != null)
                {
                    activeCanvas.gameObject.SetActive(false);
                }
                activeCanvas = cuprinsCanvas;
                cuprinsCanvas.Activate();
            }
        }

        /// <summary>
        /// Closes settings and applies the requested resolution and camera aspect at once, then
        /// asks for confirmation in a YES_NO_TIMEOUT box with a 15-second timeout.
        /// </summary>
        private void resolutionChangeRequested(String newRes)
        {
            settingsCanvas.closeMe();

            Resolution targetResolution = StringUtils.stringToResolution(newRes);

            oldResolution = settings.getActualCurrentResolution();

            Screen.SetResolution(targetResolution.width, targetResolution.height, settings.isFullScreen);
            EDUCam.Instance.updateAspect(targetResolution.width, targetResolution.height);

            activeCanvas = messageBox;
            messageBox.Activate(MessageBox.MessageBoxType.YES_NO_TIMEOUT, "Dorești să păstrezi această rezoluție?\r\nÎn %T% secunde vei reveni la rezoluția anterioară.", 15);

            messageBox.MessageBoxButtonPressed += resolutionAnswer;
        }

        private void resolutionAnswer(MessageBox.MessageBoxButton pressed)
        {
            activeCanvas = null;
        
            // Yes saves the resolution now in effect; any other answer puts back the screen size
            // and camera aspect from oldResolution.
            if(pressed == MessageBox.MessageBoxButton.YES)
            {
                settings.resolution = settings.getActualCurrentResolution();
                return;
            }

            Screen.SetResolution(oldResolution.width, oldResolution.height, settings.isFullScreen);
            EDUCam.Instance.updateAspect(oldResolution.width, oldResolution.height);
        }

        private void uiElementClosed(InterfaceCanvasElement element)
        {
            StartCoroutine(doUIElementClosed());
        }

        private IEnumerator doUIElementClosed()
        {
            // Re-enabling waits until the end of the second frame after the close, so events
            // handled in the closing frame still see capture off and activeCanvas still set.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            MouseEventProccessor.Instance.captureEvents = true;
            activeCanvas = null;
        }

        private void settingsButtonClick(GameObject target, MouseEventType type)
        {
            if(type == MouseEventType.CLICK)
            {
                if(activeCanvas != null)
                {
                    activeCanvas.gameObject.SetActive(false);
                }
                activeCanvas = settingsCanvas;
                settingsCanvas.Activate();
            }
        }
    }
}
