// Stand-in for the Unity engine: real HTTP (and file://) requests behind WWW and UnityWebRequest; the frame loop waits for pending ones.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Runtime
{
    internal sealed class WebResult
    {
        public byte[] bytes = new byte[0];
        public string error;
        public Dictionary<string, string> headers = new Dictionary<string, string>();
    }

    internal static class Web
    {
        /// <summary>
        /// Every request here ends after 30 seconds with the error "Request timeout", while Unity's
        /// WWW sets no timeout of its own.
        /// </summary>
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<Task> s_pending = new List<Task>();

        internal static void Clear() { lock (s_pending) s_pending.Clear(); }

        internal static Task<WebResult> Send(string method, string url, byte[] body, IDictionary<string, string> headers)
        {
            // A device file (file:, or jar:file: into the APK's assets, i.e. the streaming assets) is read at once, as Unity does.
            if (url != null && (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)))
                return Task.FromResult(ReadLocal(url));
            var task = Task.Run(() => Do(method, url, body, headers));
            lock (s_pending) s_pending.Add(task);
            return task;
        }

        // Before a frame: wait (up to Host.WebWait) for the requests in flight, so game time doesn't race ahead of the network.
        internal static void WaitForPending()
        {
            Task[] tasks;
            lock (s_pending) { s_pending.RemoveAll(t => t.IsCompleted); tasks = s_pending.ToArray(); }
            // Holding the frame loop for requests in flight belongs to this host alone; Unity
            // never holds a frame for a download.
            if (tasks.Length > 0) Task.WaitAll(tasks, Hosting.Host.WebWait);
        }

        // file: with any number of slashes names an absolute path; "<dataPath>!/assets/x" is streamingAssetsPath/x.
        static WebResult ReadLocal(string url)
        {
            var r = new WebResult();
            var path = url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase) ? url.Substring(4) : url;
            path = Uri.UnescapeDataString(path.Substring(5).TrimStart('/', '\\'));
            path = Path.IsPathRooted(path) ? path : "/" + path;
            int a = path.IndexOf("!/assets/", StringComparison.Ordinal);
            if (a >= 0) path = Path.Combine(Application.streamingAssetsPath, path.Substring(a + 9));
            try
            {
                if (File.Exists(path)) r.bytes = File.ReadAllBytes(path);
                else r.error = "Couldn't open file " + path;
            }
            catch (Exception e) { r.error = e.Message; }
            return r;
        }

        static async Task<WebResult> Do(string method, string url, byte[] body, IDictionary<string, string> headers)
        {
            var r = new WebResult();
            try
            {
                var uri = new Uri(url);
                if (uri.Scheme != "http" && uri.Scheme != "https") { r.error = "Unsupported protocol"; return r; }
                using (var req = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    string contentType = null;
                    if (headers != null)
                        foreach (var h in headers)
                        {
                            if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                            else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    if (body != null)
                    {
                        req.Content = new ByteArrayContent(body);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                    }
                    using (var resp = await s_client.SendAsync(req).ConfigureAwait(false))
                    {
                        r.bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        foreach (var h in resp.Headers) r.headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                        foreach (var h in resp.Content.Headers) r.headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                        if (!resp.IsSuccessStatusCode) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                r.error = e is TaskCanceledException ? "Request timeout" : e.InnerException?.Message ?? e.Message;
            }
            return r;
        }
    }
}
