// Stand-in for UnityEngine.Networking.DownloadHandler: holds the received response body.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        private volatile byte[] received;

        internal DownloadHandler()
        {
        }

        /// <summary>
        /// Always UTF-8; Unity honours the Content-Type charset.
        /// </summary>
        public string text => received == null ? "" : Encoding.UTF8.GetString(received);

        internal void Receive(byte[] bytes) => received = bytes;
    }
}
