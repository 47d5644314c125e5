// Stand-in for the game's servers: the HTTP loop on 127.0.0.1 and its routes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>One HTTP request as the routes see it.</summary>
    internal sealed class HttpRequest
    {
        public string Method;
        public string Path;          // without query, e.g. "/ark/command"
        public byte[] Body;
        public string ContentType;

        public string BodyText => Encoding.UTF8.GetString(Body ?? Array.Empty<byte>());

        /// <summary>Fields of an application/x-www-form-urlencoded or multipart/form-data body.</summary>
        public Dictionary<string, string> Form()
        {
            var result = new Dictionary<string, string>();
            string ct = ContentType ?? string.Empty;
            if (ct.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && ct.Contains("boundary="))
            {
                string boundary = "--" + ct.Substring(ct.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"');
                foreach (var part in BodyText.Split(boundary))
                {
                    int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (head < 0) continue;
                    string headers = part.Substring(0, head);
                    int n = headers.IndexOf("name=\"", StringComparison.Ordinal);
                    if (n < 0) continue;
                    string name = headers.Substring(n + 6, headers.IndexOf('"', n + 6) - n - 6);
                    string value = part.Substring(head + 4);
                    if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                    result[name] = value;
                }
                return result;
            }
            foreach (var pair in BodyText.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                string v = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                result[k] = v;
            }
            return result;
        }
    }

    internal sealed class HttpResponse
    {
        public int Status = 200;
        public byte[] Body = Array.Empty<byte>();
        public string ContentType = "text/plain; charset=utf-8";

        public static HttpResponse Text(string text, int status = 200) => new HttpResponse { Status = status, Body = Encoding.UTF8.GetBytes(text ?? string.Empty) };
        public static HttpResponse Json(string json) => new HttpResponse { Body = Encoding.UTF8.GetBytes(json), ContentType = "application/json; charset=utf-8" };
        public static HttpResponse Bytes(byte[] data) => new HttpResponse { Body = data, ContentType = "application/octet-stream" };
        public static HttpResponse NotFound() => Text("not found", 404);
    }

    internal sealed class HttpHost
    {
        readonly HttpListener _listener;
        readonly World _world;
        readonly Router _router;
        readonly CancellationTokenSource _stop = new CancellationTokenSource();

        HttpHost(HttpListener listener, World world)
        {
            _listener = listener;
            _world = world;
            _router = new Router(world);
        }

        public static HttpHost StartOnFreePort(World world, out int port)
        {
            Exception last = null;
            for (int attempt = 0; attempt < 10; attempt++)
            {
                port = Server.FreeLoopbackPort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException e)
                {
                    last = e;
                    listener.Close();
                    continue;
                }
                var host = new HttpHost(listener, world);
                Task.Run(host.Loop);
                return host;
            }
            throw new InvalidOperationException("no free loopback port for the stand-in server", last);
        }

        async Task Loop()
        {
            while (!_stop.IsCancellationRequested)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) when (_stop.IsCancellationRequested || !_listener.IsListening) { return; }
                catch (HttpListenerException) { continue; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            HttpResponse res;
            try
            {
                var req = ctx.Request;
                byte[] body;
                using (var ms = new MemoryStream())
                {
                    req.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                string raw = req.RawUrl ?? "/";
                int q = raw.IndexOf('?');
                var request = new HttpRequest
                {
                    Method = req.HttpMethod,
                    Path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q)),
                    Body = body,
                    ContentType = req.ContentType,
                };
                while (request.Path.Contains("//")) request.Path = request.Path.Replace("//", "/");
                res = _router.Route(request);
                if (!request.Path.StartsWith("/ark", StringComparison.Ordinal)) _world.Note(request.Method + " " + request.Path + " " + res.Status);
            }
            catch (Exception e)
            {
                res = HttpResponse.Text("stand-in error: " + e.Message, 500);
            }
            try
            {
                ctx.Response.StatusCode = res.Status;
                ctx.Response.ContentType = res.ContentType;
                ctx.Response.ContentLength64 = res.Body.Length;
                ctx.Response.OutputStream.Write(res.Body, 0, res.Body.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception)
            {
                // the client went away
            }
        }

        public void Stop()
        {
            _stop.Cancel();
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
        }
    }

    /// <summary>Maps a path to the area that answers it.</summary>
    internal sealed class Router
    {
        readonly World _world;
        readonly Config.ConfigFiles _config;
        readonly Ark.ArkEndpoints _ark;
        readonly Account.CompanyAccountService _account;
        readonly Patch.PatchService _patch;

        public Router(World world)
        {
            _world = world;
            _config = new Config.ConfigFiles(world);
            _ark = new Ark.ArkEndpoints(world);
            _account = new Account.CompanyAccountService(world);
            _patch = new Patch.PatchService(world);
        }

        public HttpResponse Route(HttpRequest req)
        {
            string path = req.Path;
            if (path.StartsWith("/config/", StringComparison.Ordinal)) return _config.Get(path.Substring("/config/".Length));
            if (path == "/ark" || path.StartsWith("/ark/", StringComparison.Ordinal)) return _ark.Handle(req, path.Length <= 5 ? string.Empty : path.Substring(5).Trim('/'));
            if (path.StartsWith("/patch", StringComparison.Ordinal)) return _patch.Handle(req, path.Substring("/patch".Length).TrimStart('/'));
            switch (path.Trim('/'))
            {
                case "register":
                case "login":
                case "auth":
                case "command":
                    return _account.Handle(req, path.Trim('/'));
            }
            // The error-log beacon: {ErrLogHost}:{ErrLogPort}/{GameCode} with the report in Base64; it is answered, not kept.
            if (path.Trim('/').StartsWith(_world.Options.GameCode, StringComparison.Ordinal))
                return HttpResponse.Text("ok");
            return HttpResponse.NotFound();
        }
    }
}
