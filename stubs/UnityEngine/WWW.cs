// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP request (GET, or a form POST as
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
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<Task> pending = new List<Task>();
        readonly Task task;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage r = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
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

        public string url { get; }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? data : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(data) : ""; } }
        public override bool keepWaiting { get { return !isDone; } }
    }
}
