// Stand-in for UnityEngine.RuntimeInitializeLoadType: when a RuntimeInitializeOnLoadMethod runs.
namespace UnityEngine
{
    public enum RuntimeInitializeLoadType
    {
        BeforeSceneLoad = 1
    }
}
