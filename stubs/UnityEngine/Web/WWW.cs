// Stand-in for the Unity engine: WWW, a real HTTP (or file://) request; a coroutine that yields it waits until it is done.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Runtime;

namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, Normal = 2, High = 4 }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<WebResult> m_task;

        public WWW(string url) : this(url, null, null, "GET") { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, "POST") { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, "POST") { }

        WWW(string url, byte[] body, Dictionary<string, string> headers, string method)
        {
            this.url = url;
            m_task = Web.Send(body == null ? "GET" : method, url, body, headers);
        }

        public string url { get; }
        public bool isDone { get { return m_task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// progress jumps from 0 to 1 when the request completes in this stub, unlike Unity, which
        /// reports partial download progress.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;

        WebResult Result
        {
            get
            {
                if (!isDone) throw new UnityException("WWW is not ready downloading yet");
                return m_task.Result;
            }
        }
        public string error { get { return isDone ? Result.error : null; } }
        public byte[] bytes { get { return Result.bytes; } }
        public int bytesDownloaded { get { return isDone ? Result.bytes.Length : 0; } }
        [Obsolete] public int size { get { return bytesDownloaded; } }
        public string text { get { return Encoding.UTF8.GetString(Result.bytes); } }
        public Dictionary<string, string> responseHeaders { get { return isDone ? Result.headers : new Dictionary<string, string>(); } }

        // The images and bundles it downloads are only held (there is no renderer to decode them for).
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public AssetBundle assetBundle { get { return new AssetBundle(url, bytes); } }

        /// <summary>
        /// Dispose does nothing here, unlike Unity, where it aborts an unfinished request and frees
        /// it.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
