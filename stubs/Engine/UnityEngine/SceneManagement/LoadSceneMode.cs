// Stand-in for UnityEngine.SceneManagement.LoadSceneMode: only Single loads are performed.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }
}
