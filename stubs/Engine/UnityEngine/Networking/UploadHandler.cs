// Stand-in for UnityEngine.Networking.UploadHandler: the request body and its content type.
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal UploadHandler(byte[] data)
        {
            this.data = data;
        }

        internal byte[] data { get; }

        internal string contentType { get; set; }
    }
}
