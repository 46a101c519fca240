// Stand-in for the game's save server: starts ApiServer.Server on loopback.
// Port: the first argument (default 8085).
using System;
using System.Threading;

namespace ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "8085";
            var server = new Server();
            server.Start("http://127.0.0.1:" + port + "/", "http://localhost:" + port + "/");
            Console.WriteLine("Save server listening on http://127.0.0.1:" + port + "/api.php");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
