// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (not the engine): real HTTP through HttpClient (file:// URLs read the file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        static readonly List<Task> s_InFlight = new List<Task>();
        readonly string m_Url, m_Method;
        readonly byte[] m_Body;
        readonly string m_ContentType;
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        Task m_Task;
        volatile bool m_Done;
        public string url { get { return m_Url; } }
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>
        /// Starts false here, as the auto-property's default, whereas Unity's default is true, so
        /// Dispose leaves the handler alone unless the caller sets this.
        /// </summary>
        public bool disposeDownloadHandlerOnDispose { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isError { get { return m_Done && error != null && responseCode == 0; } }
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Jumps from 0 straight to 1 when the request finishes, unlike Unity, which reports
        /// partial progress while the download runs.
        /// </summary>
        public float downloadProgress { get { return m_Done ? 1f : 0f; } }

        UnityWebRequest(string url, string method, byte[] body, string contentType, DownloadHandler handler)
        {
            m_Url = url; m_Method = method; m_Body = body; m_ContentType = contentType; downloadHandler = handler;
        }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", null, null, new DownloadHandlerBuffer()); }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST", formData.data, "application/x-www-form-urlencoded", new DownloadHandlerBuffer());
        }
        /// <summary>
        /// The crc is ignored in this stub, and the Hash128 overload ignores the hash too, unlike
        /// Unity, which checks the CRC and uses the hash for caching.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) { return new UnityWebRequest(uri, "GET", null, null, new DownloadHandlerAssetBundle()); }
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) { return GetAssetBundle(uri, crc); }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

        public AsyncOperation Send()
        {
            m_Task = Task.Run(async () =>
            {
                try
                {
                    byte[] data;
                    if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || !m_Url.Contains("://"))
                    {
                        string path = m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(m_Url).LocalPath : m_Url;
                        data = File.ReadAllBytes(path);
                        responseCode = 200;
                    }
                    else
                    {
                        var msg = new HttpRequestMessage(new HttpMethod(m_Method), m_Url);
                        if (m_Body != null) { msg.Content = new ByteArrayContent(m_Body); msg.Content.Headers.TryAddWithoutValidation("Content-Type", m_ContentType); }
                        foreach (var h in m_Headers)
                            if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null) msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        using (HttpResponseMessage resp = await s_Client.SendAsync(msg))
                        {
                            responseCode = (long)resp.StatusCode;
                            data = await resp.Content.ReadAsByteArrayAsync();
                            if (!resp.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                        }
                    }
                    if (downloadHandler != null) downloadHandler.Receive(data);
                }
                catch (Exception e) { error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot open " + m_Url : e.Message; }
                finally { m_Done = true; }
            });
            lock (s_InFlight) s_InFlight.Add(m_Task);
            return new WebRequestOperation(this);
        }

        // Frames run faster than the network: the next frame starts once the requests sent before it have answered, so a request
        // takes one frame whatever the network's speed (deterministic; a game-time timeout never beats the answer).
        internal static void AwaitInFlight()
        {
            Task[] pending;
            lock (s_InFlight) { pending = s_InFlight.ToArray(); s_InFlight.Clear(); }
            if (pending.Length > 0) Task.WaitAll(pending);
        }

        /// <summary>
        /// Only sets the error and marks the request done; the task started by Send keeps running
        /// and may still overwrite the error or pass data to the download handler, unlike Unity,
        /// which cancels the transfer.
        /// </summary>
        public void Abort() { if (!m_Done) { error = "Request aborted"; m_Done = true; } }
        public void Dispose() { if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose(); }

        // The AsyncOperation Send returns: done when the request is.
        sealed class WebRequestOperation : AsyncOperation
        {
            readonly UnityWebRequest m_Request;
            internal WebRequestOperation(UnityWebRequest r) : base(null) { m_Request = r; }
            internal override bool Pending { get { return !m_Request.isDone; } }
        }
    }
}
