// Stand-in for UnityEngine.Networking.DownloadHandlerBuffer: keeps the whole response body in memory.
namespace UnityEngine.Networking
{
    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
