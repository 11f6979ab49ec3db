// Stand-in for UnityEngine.Networking: real HTTP with one shared cookie container; the EngineLoop waits for
// the answer at the end of the frame, so game time never depends on the network. A disposed request's answer is gone.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static HttpClient client = NewClient();

        static UnityWebRequest()
        {
            EngineLoop.Resetting += () => client = NewClient();
        }

        /// <summary>
        /// Every request fails with a network error after 60 seconds in this stub, while Unity's
        /// UnityWebRequest has no timeout by default.
        /// </summary>
        static HttpClient NewClient() =>
            new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), UseCookies = true }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly string url;
        readonly WWWForm form;

        UnityWebRequest(string url, WWWForm form) { this.url = url; this.form = form; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);
        public static UnityWebRequest Post(string uri, WWWForm form) => new UnityWebRequest(uri, form);

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        /// <summary>
        /// A second send starts the request again in this stub, unlike Unity, which throws an
        /// InvalidOperationException once a request has already been sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var task = Run(op);
            lock (EngineLoop.pending) EngineLoop.pending.Add(task);
            return op;
        }

        async Task Run(UnityWebRequestAsyncOperation op)
        {
            try
            {
                using var response = form == null
                    ? await client.GetAsync(url)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            op.isDone = true;
        }

        public void Dispose() => downloadHandler.disposed = true;
    }

    public class DownloadHandler
    {
        string answer;
        internal bool disposed;

        public string text
        {
            get => disposed ? throw new ObjectDisposedException(nameof(DownloadHandler)) : answer;
            internal set => answer = value;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}
