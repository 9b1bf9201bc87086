// Stand-in for UnityEngine.Networking.UploadHandlerRaw: sends the given bytes as the request body.
namespace UnityEngine.Networking
{
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) : base(data)
        {
        }
    }
}
