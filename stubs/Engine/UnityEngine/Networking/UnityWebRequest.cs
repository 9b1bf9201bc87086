// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient on a worker task; UNITY_WEB_ROOT redirects every request.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity also has InProgress (0) and DataProcessingError (4); here a request that is not
        /// yet done reports the unnamed value 0.
        /// </summary>
        public enum Result
        {
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3
        }

        private readonly string url;
        private readonly string method;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private volatile bool done;
        /// <summary>Requests sent and not yet done: Engine.Run keeps pace with real time while there are any.</summary>
        internal static int inFlight;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        /// <summary>
        /// Seconds; 0 waits without limit.
        /// </summary>
        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public CertificateHandler certificateHandler { get; set; }

        public Result result { get; private set; }

        public long responseCode { get; private set; }

        public string error { get; private set; }

        public bool isDone => done;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var upload = new UploadHandlerRaw(formData.data) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), uploadHandler = upload };
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        /// <summary>
        /// Unity throws if a request is sent a second time. This stub has no such check, so each
        /// call starts another run and increments inFlight again.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation(this);
            Interlocked.Increment(ref inFlight);
            Task.Run(Run);
            return operation;
        }

        /// <summary>
        /// The body is empty here. In Unity, Dispose releases the request and, by default, its
        /// upload, download and certificate handlers.
        /// </summary>
        public void Dispose()
        {
        }

        private async Task Run()
        {
            try
            {
                var uri = new Uri(url);
                // Unity has no such redirect. When UNITY_WEB_ROOT is set, its scheme, host and
                // port replace the request's, and the request's path and query are kept.
                string root = Environment.GetEnvironmentVariable("UNITY_WEB_ROOT");
                if (!string.IsNullOrEmpty(root))
                    uri = new Uri(new Uri(root).GetLeftPart(UriPartial.Authority) + uri.PathAndQuery);
                var handler = new HttpClientHandler();
                CertificateHandler certificates = certificateHandler;
                if (uri.Scheme == Uri.UriSchemeHttps && certificates != null)
                    handler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => certificates.Validate(cert.GetRawCertData());
                using (var client = new HttpClient(handler))
                using (var request = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    client.Timeout = timeout > 0 ? TimeSpan.FromSeconds(timeout) : Timeout.InfiniteTimeSpan;
                    if (uploadHandler != null)
                    {
                        request.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
                    }
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    using (var response = await client.SendAsync(request))
                    {
                        responseCode = (long)response.StatusCode;
                        downloadHandler?.Receive(await response.Content.ReadAsByteArrayAsync());
                        if (response.IsSuccessStatusCode)
                            result = Result.Success;
                        else
                        {
                            error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                            result = Result.ProtocolError;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                error = ErrorText(e);
                result = Result.ConnectionError;
            }
            done = true;
            Engine.LastAsyncActivity = Environment.TickCount64;
            Interlocked.Decrement(ref inFlight);
        }

        private static string ErrorText(Exception e)
        {
            if (e is OperationCanceledException)
                return "Request timeout";
            for (var x = e; x != null; x = x.InnerException)
                if (x is SocketException s && (s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.TryAgain))
                    return "Cannot resolve destination host";
            return "Cannot connect to destination host";
        }
    }
}
