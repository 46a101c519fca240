// Stand-in for the game's save server: starts ApiServer.Server on loopback.
// Port: first argument or RHINBO_API_PORT (default 8085); saves kept in the file RHINBO_API_DATA if set.
using System;
using System.Threading;

namespace ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("RHINBO_API_PORT") ?? "8085";
            var server = new Server { DataFile = Environment.GetEnvironmentVariable("RHINBO_API_DATA") };
            server.Start("http://127.0.0.1:" + port + "/", "http://localhost:" + port + "/");
            Console.WriteLine("Save server listening on http://127.0.0.1:" + port + "/api.php");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
