// Stand-in for the publisher's version, logging and activation servers: a small HttpListener on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WebServer
{
    /// <summary>
    /// GET /VERSIONS/file and /uploads/LOGGER serve files under root; POST /Logging/WriteLog appends
    /// the body to the log file; POST /Activate and /VerifyActivation refuse every key.
    /// </summary>
    public class Server : IDisposable
    {
        /// <summary>
        /// Every activation and verification request gets this same reply, so the request body and
        /// any key in it are never read, whereas the publisher's activation service can also grant
        /// keys.
        /// </summary>
        public const string REFUSAL = "{\"activated\":false,\"error\":true,\"metadata\":\"AUTH_FAIL_0\",\"key\":\"\",\"auth\":\"\","
            + "\"activationID\":0,\"expires\":\"\",\"signature\":\"\"}";

        private readonly HttpListener listener = new HttpListener();
        private readonly string root;
        private readonly string logPath;

        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port;

        /// <summary>
        /// Port 0 takes a free port. Root defaults to www/ beside the program, the log to
        /// received.log in the current folder.
        /// </summary>
        public static Server Start(int port, string root = null, string logPath = null)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            return new Server(port, root ?? Path.Combine(AppContext.BaseDirectory, "www"), logPath ?? "received.log");
        }

        private Server(int port, string root, string logPath)
        {
            Port = port;
            this.root = root;
            this.logPath = Path.GetFullPath(logPath);
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string path = request.Url.AbsolutePath;
            bool get = request.HttpMethod == "GET";
            string answer = "";
            int status = 200;
            if (get && path.StartsWith("/VERSIONS/"))
            {
                status = ReadFile(Path.Combine(root, "VERSIONS", Path.GetFileName(path)), out answer);
            }
            else if (get && path == "/uploads/LOGGER")
            {
                status = ReadFile(Path.Combine(root, "LOGGER"), out answer);
            }
            else if (!get && path == "/Logging/WriteLog")
            {
                File.AppendAllText(logPath, body + "\n");
            }
            else if (!get && (path == "/Activate" || path == "/VerifyActivation"))
            {
                answer = REFUSAL;
            }
            else
            {
                status = 404;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static int ReadFile(string file, out string text)
        {
            text = File.Exists(file) ? File.ReadAllText(file) : "";
            return File.Exists(file) ? 200 : 404;
        }
    }
}
