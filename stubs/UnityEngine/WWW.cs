// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP request (a form POST as
// application/x-www-form-urlencoded) made in the background; a coroutine that yields it waits until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<Task> pending = new List<Task>();
        readonly Task task;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url, WWWForm form)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage r = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { failure = e is TaskCanceledException ? "Request timeout" : e.Message; }
            });
            lock (pending) pending.Add(task);
        }

        // A frame lasts its real length while a request is in flight, so that frames do not outrun the network.
        internal static void Pace()
        {
            Task[] tasks;
            lock (pending) { pending.RemoveAll(t => t.IsCompleted); tasks = pending.ToArray(); }
            if (tasks.Length > 0) Task.WaitAll(tasks, TimeSpan.FromSeconds(Engine.FixedStep));
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? failure : null; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(data) : ""; } }
        public override bool keepWaiting { get { return !isDone; } }
    }
}
