// Stand-in for UnityEngine.Networking.UploadHandler: the request body and its content type.
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal UploadHandler(byte[] data)
        {
            this.data = data;
        }

        public byte[] data { get; private set; }

        public string contentType { get; set; }
    }
}
