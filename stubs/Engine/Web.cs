// Stand-in for Unity's web requests: WWW, WWWForm, and UnityWebRequest (UnityEngine.Networking)
// with DownloadHandler and UnityWebRequestAsyncOperation. Each request is real HTTP through .NET's
// HttpClient, run in the background; the host loop polls isDone, and coroutines may yield on the
// request. HttpClient's standard proxy setting (HttpClient.DefaultProxy, HTTP_PROXY) is honoured,
// so the host can route any address to a server on this machine. A failed connection ends the
// request with a network error; an HTTP status of 400 or more ends it with an HTTP error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>One HTTP exchange run in the background; its results are read once the task is done.</summary>
    internal class WebCall
    {
        readonly Task task;
        long received, total = -1;
        public long code;
        public byte[] data = new byte[0];
        public string error;
        public bool networkError;
        public readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public WebCall(string method, string url, HttpContent content)
        {
            task = Task.Run(() => Run(method, url, content));
        }

        public bool done { get { return task.IsCompleted; } }
        public long downloaded { get { return Interlocked.Read(ref received); } }
        public float progress
        {
            get
            {
                // 1 only once the call is done (AsyncOperation.isDone reads it), not when the last byte arrives.
                if (done) return 1f;
                long t = Interlocked.Read(ref total);
                return t > 0 ? Math.Min(0.99f, downloaded / (float)t) : 0f;
            }
        }

        async Task Run(string method, string url, HttpContent content)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url) { Content = content })
                using (HttpResponseMessage resp = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead))
                {
                    code = (long)resp.StatusCode;
                    foreach (var h in resp.Headers.Concat(resp.Content.Headers)) headers[h.Key] = string.Join(", ", h.Value);
                    Interlocked.Exchange(ref total, resp.Content.Headers.ContentLength ?? -1);
                    MemoryStream body = new MemoryStream();
                    if (method != "HEAD")
                    {
                        Stream s = await resp.Content.ReadAsStreamAsync();
                        byte[] buf = new byte[65536];
                        int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0) { body.Write(buf, 0, n); Interlocked.Add(ref received, n); }
                    }
                    data = body.ToArray();
                    if (code >= 400) error = "HTTP/1.1 " + code + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                networkError = true;
                error = FindSocketError(e) == SocketError.ConnectionRefused ? "Cannot connect to destination host" : e.Message;
            }
        }

        static SocketError? FindSocketError(Exception e)
        {
            for (; e != null; e = e.InnerException) if (e is SocketException se) return se.SocketErrorCode;
            return null;
        }
    }

    public class DownloadHandler
    {
        internal WebCall call;
        public byte[] data { get { return call != null && call.done ? call.data : null; } }
        public string text { get { byte[] d = data; return d == null ? null : System.Text.Encoding.UTF8.GetString(d); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly WebCall call;
        internal UnityWebRequestAsyncOperation(WebCall call) { this.call = call; }
        public override float progress { get { return call.progress; } }
    }

    public class UnityWebRequest
    {
        WebCall call;
        readonly HttpContent content;
        readonly string url, method;
        public DownloadHandler downloadHandler { get; set; }

        UnityWebRequest(string url, string method, HttpContent content = null)
        {
            this.url = url; this.method = method; this.content = content;
            downloadHandler = method == "HEAD" ? null : new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, "HEAD"); }
        public static UnityWebRequest Post(string uri, WWWForm form) { return new UnityWebRequest(uri, "POST", form.Content()); }

        /// <summary>Starts the request; the operation is done when the answer has fully arrived or the request failed.</summary>
        public UnityWebRequestAsyncOperation Send()
        {
            call = new WebCall(method, url, content);
            if (downloadHandler != null) downloadHandler.call = call;
            return new UnityWebRequestAsyncOperation(call);
        }

        bool Done { get { return call != null && call.done; } }
        public bool isError { get { return Done && call.networkError; } }
        public string error { get { return Done ? call.error : null; } }
        public ulong downloadedBytes { get { return call == null ? 0 : (ulong)call.downloaded; } }
        public void Dispose() { }
        public string GetResponseHeader(string name)
        {
            return Done && call.headers.TryGetValue(name, out string v) ? v : null;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Form fields for a POST, sent url-encoded.</summary>
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
    }

    /// <summary>The old one-call request: starts at once; a coroutine may yield on it until it is done.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Networking.WebCall call;

        public WWW(string url)
        {
            call = new Networking.WebCall("GET", url, null);
        }

        public override bool keepWaiting { get { return !call.done; } }
        public string error { get { return call.done ? call.error : null; } }
        public byte[] bytes { get { return call.done ? call.data : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }
}
