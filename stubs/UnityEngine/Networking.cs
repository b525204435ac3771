// Stand-in for Unity's engine: WWWForm and UnityEngine.Networking (real HTTP, sent to Engine.ServerBaseAddress).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = Array.Empty<byte>();
        public string text => System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    /// <summary>Sends for real and synchronously: the operation SendWebRequest returns is already done.
    /// Engine.ServerBaseAddress replaces scheme, host and port of the URL; unset, the connection fails.</summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// A fixed 30-second timeout applies to every request in this stub, and a timeout ends as
        /// the connection failure. Unity's timeout defaults to 0, which means none.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        WWWForm form;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        /// <summary>
        /// Every request starts with a handler in this stub, even one made with the constructor.
        /// Unity's constructor attaches no download handler.
        /// </summary>
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, "POST") { form = formData };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>As Unity's: the download handler goes with the request.</summary>
        public void Dispose() => downloadHandler = null;

        /// <summary>
        /// Nothing here stops a second send, unlike Unity, which throws when a request is sent
        /// twice.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Send();
            isDone = true;
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            op.Complete();
            return op;
        }

        void Send()
        {
            string server = Engine.ServerBaseAddress;
            if (string.IsNullOrEmpty(server))
            {
                Fail("Cannot connect to destination host");
                return;
            }
            Uri to, baseUri = new Uri(server);
            try
            {
                to = new UriBuilder(new Uri(url)) { Scheme = baseUri.Scheme, Host = baseUri.Host, Port = baseUri.Port }.Uri;
            }
            catch (UriFormatException)
            {
                Fail("Cannot resolve destination host");
                return;
            }
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), to);
            if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
            foreach (KeyValuePair<string, string> h in headers)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            try
            {
                using (HttpResponseMessage response = client.Send(request))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                Fail("Cannot connect to destination host");
            }
        }

        void Fail(string message)
        {
            error = message;
            responseCode = 0;
        }
    }
}
