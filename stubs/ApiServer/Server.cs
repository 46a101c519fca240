// Stand-in for the game's save server (the api.php that SettingsWindow posts to): answers the "savegame" and
// "loadgame" form posts on loopback, keeping each user's save string in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace ApiServer
{
    public class Server
    {
        public string HashKey = "YOUR_API_HASH_KEY"; // GameSettings.APIHashKey

        readonly Dictionary<string, string> saves = new Dictionary<string, string>();
        HttpListener listener;

        public void Start(params string[] prefixes)
        {
            listener = new HttpListener();
            foreach (string prefix in prefixes) listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    byte[] answer = Encoding.UTF8.GetBytes(Answer(HttpUtility.ParseQueryString(body)));
                    context.Response.ContentType = "text/plain; charset=utf-8";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
                catch (HttpListenerException) { } // the client went away
            }
        }

        // The answer SettingsWindow reads: "ok" after a save, the save string for a load, "error" otherwise.
        public string Answer(NameValueCollection form)
        {
            string action = form["action"], userid = form["userid"] ?? "", data = form["data"], hash = form["hash"];
            Console.WriteLine(action + " userid=" + userid + " platform=" + form["platform"] + " version=" + form["version"]);
            lock (saves)
            {
                if (action == "savegame" && userid != "" && !string.IsNullOrEmpty(data) && hash == MD5(HashKey + data))
                {
                    saves[userid] = data;
                    return "ok";
                }
                if (action == "loadgame" && hash == MD5(HashKey + userid) && saves.TryGetValue(userid, out string saved))
                    return saved;
            }
            return "error";
        }

        static string MD5(string input)
        {
            return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }
    }
}
