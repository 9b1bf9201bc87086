// Stand-in for UnityEngine.SceneManagement.SceneManager: scene loads through the host's registered builders.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// This stub loads by name only, while Unity's LoadScene also takes a build index.
        /// </summary>
        public static void LoadScene(string sceneName) => Runtime.RequestScene(sceneName);

        public static Scene GetActiveScene() => new Scene(Runtime.activeScene);

        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);

        internal static void ClearHandlers() => sceneLoaded = null;
    }
}
