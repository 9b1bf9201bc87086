using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using SelbeRio.Interface.Standalone;

namespace SelbeRio.Interface.Navigation
{
    /// <summary>
    /// Loads scenes and keeps track of the current and the pending one; lives on its own
    /// DontDestroyOnLoad object. Its first creation also starts the version check and counts as
    /// loading until the check answers, so the menu opens with the result known.
    /// </summary>
    public class Navigator : MonoBehaviour
    {
        private static Navigator instance;

        public string currentScene = "";
        public string sceneToLoad = "";
        public bool isLoading;

        private GameObject loadingScreen;
        private int requestFrame = -1;

        public static Navigator getInstance()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("Navigator");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Navigator>();
                instance.currentScene = SceneManager.GetActiveScene().name;
                VersionCheck.updateURL = ProductConfig.getInstance().UPDATE_URL;
                instance.isLoading = true;
                VersionCheck check = new VersionCheck(new System.Version(Application.version), ProductConfig.getInstance().VERSION_FILE_NAME, instance);
                check.VersionCheckComplete += state => instance.isLoading = false;
            }
            return instance;
        }

        private void OnEnable()
        {
            SceneManager.sceneLoaded += SceneLoaded;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= SceneLoaded;
        }

        public void LoadLevel(string sceneName)
        {
            sceneToLoad = sceneName;
            isLoading = true;
            requestFrame = Time.frameCount;
            SceneManager.LoadScene(sceneName);
        }

        /// <summary>
        /// Shows the loading caption of LoadingScreenTextConfig until the next scene is in.
        /// showText false shows the screen without its caption.
        /// </summary>
        public void ShowLoadingScreenTillNextScene(bool showText)
        {
            requestFrame = Time.frameCount;
            LoadingScreenTextConfig config = LoadingScreenTextConfig.GetConfig();
            loadingScreen = new GameObject("LoadingScreen");
            DontDestroyOnLoad(loadingScreen);
            loadingScreen.transform.position = config.Position;
            TextMeshPro caption = loadingScreen.AddComponent<TextMeshPro>();
            caption.text = showText ? config.Text : "";
            caption.fontSize = config.FontSize;
            caption.color = config.TextColor;
            caption.alignment = config.GetAlignment();
            caption.sortingOrder = config.SortingOrder;
        }

        /// <summary>
        /// A scene that reports in the frame of a request (asked from an Awake of that scene) is not
        /// the next one.
        /// </summary>
        private void SceneLoaded(Scene scene, LoadSceneMode mode)
        {
            currentScene = scene.name;
            if (Time.frameCount == requestFrame)
            {
                return;
            }
            sceneToLoad = "";
            isLoading = false;
            Destroy(loadingScreen);
        }
    }
}
