// Stand-in for the publisher's servers: `dotnet run --project stubs/WebServer -- PORT` serves until killed.
using System;
using System.Threading;

namespace WebServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (Server server = Server.Start(port))
            {
                Console.WriteLine("Serving " + server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
