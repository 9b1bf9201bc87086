// Stand-in for UnityEngine.WaitForEndOfFrame: resume a coroutine at the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame
    {
    }
}
