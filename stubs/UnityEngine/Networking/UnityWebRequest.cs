// Stand-in for the Unity engine: UnityEngine.Networking.UnityWebRequest, a real HTTP request sent by SendWebRequest.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Runtime;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] m_data = new byte[0];
        public byte[] data { get { return m_data; } }
        public string text { get { return Encoding.UTF8.GetString(m_data); } }
        public bool isDone { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
        byte[] m_body;
        Task<WebResult> m_task;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public bool isDone { get { return m_task != null && m_task.IsCompleted; } }
        WebResult Result { get { return isDone ? m_task.Result : null; } }
        public string error { get { return Result?.error; } }
        public long responseCode { get { return Result?.status ?? 0; } }
        public bool isNetworkError { get { return isDone && Result.status == 0 && Result.error != null; } }
        public bool isHttpError { get { return isDone && Result.status >= 400; } }
        public float downloadProgress { get { return isDone ? 1f : 0f; } }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }
        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var r = new UnityWebRequest(uri, "POST") { m_body = form.data };
            foreach (var h in form.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, "POST") { m_body = Encoding.UTF8.GetBytes(postData ?? "") };
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }

        public void SetRequestHeader(string name, string value) { m_headers[name] = value; }
        public string GetResponseHeader(string name) { return Result != null && Result.headers.TryGetValue(name.ToUpperInvariant(), out var v) ? v : null; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_task = Web.Send(method, url, m_body, m_headers);
            var dh = downloadHandler;
            m_task.ContinueWith(t => { if (dh != null) { dh.m_data = t.Result.bytes; dh.isDone = true; } }, TaskContinuationOptions.ExecuteSynchronously);
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.m_isDone = () => isDone && (dh == null || dh.isDone);
            return op;
        }
        [Obsolete] public AsyncOperation Send() { return SendWebRequest(); }
        public void Abort() { }
        public void Dispose() { }
    }
}
