// Stand-in for the game's servers: the fish game's table socket on 127.0.0.1 (4-byte big-endian length, then the UTF-8 payload: ver1 Base64(JSON), ver2 plain JSON).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer.Fish
{
    internal sealed class FishSocketServer
    {
        readonly World _world;
        readonly TcpListener _listener;
        readonly CancellationTokenSource _stop = new CancellationTokenSource();
        readonly List<FishConnection> _connections = new List<FishConnection>();

        public int Port { get; }

        public FishSocketServer(World world)
        {
            _world = world;
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        async Task AcceptLoop()
        {
            while (!_stop.IsCancellationRequested)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(_stop.Token).ConfigureAwait(false); }
                catch (Exception) { return; }
                var conn = new FishConnection(_world, client);
                lock (_connections) _connections.Add(conn);
                _ = Task.Run(() => conn.Run(_stop.Token)).ContinueWith(_ => { lock (_connections) _connections.Remove(conn); });
            }
        }

        public void Stop()
        {
            _stop.Cancel();
            try { _listener.Stop(); } catch (SocketException) { }
            FishConnection[] open;
            lock (_connections) open = _connections.ToArray();
            foreach (var c in open) c.Close();
        }
    }

    /// <summary>One client socket: reads framed messages, answers them, and carries pushes from its table.</summary>
    internal sealed class FishConnection
    {
        readonly World _world;
        readonly TcpClient _client;
        readonly NetworkStream _stream;
        readonly object _writeLock = new object();

        public Player Player;
        public FishTable Table;
        public bool Base64Payload = true;     // ver1 until a plain JSON message is seen

        public FishConnection(World world, TcpClient client)
        {
            _world = world;
            _client = client;
            _client.NoDelay = true;
            _stream = client.GetStream();
        }

        public async Task Run(CancellationToken stop)
        {
            var header = new byte[4];
            try
            {
                while (!stop.IsCancellationRequested)
                {
                    if (!await ReadExactly(header, stop)) break;
                    int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
                    if (length <= 0 || length > 1 << 20) break;
                    var body = new byte[length];
                    if (!await ReadExactly(body, stop)) break;
                    Handle(Encoding.UTF8.GetString(body));
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                lock (_world.Sync) Table?.Leave(this);
                Close();
            }
        }

        async Task<bool> ReadExactly(byte[] buffer, CancellationToken stop)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = await _stream.ReadAsync(buffer, read, buffer.Length - read, stop).ConfigureAwait(false);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        void Handle(string text)
        {
            text = text.Replace("\0", string.Empty).Trim();
            JsonObject msg = null;
            if (text.StartsWith("{"))
            {
                Base64Payload = false;
                msg = Js.ParseObject(text);
            }
            else
            {
                try { msg = Js.ParseObject(Encoding.UTF8.GetString(Convert.FromBase64String(text))); }
                catch (FormatException) { }
            }
            if (msg == null) return;
            string cmd = msg.Str("cmd");
            string sys = msg.Str("sys", null);
            long sn = msg.Long("sn");
            var data = msg.Obj("data") ?? new JsonObject();
            JsonObject reply;
            lock (_world.Sync)
            {
                reply = FishRouter.Run(_world, this, sys, cmd, data);
            }
            if (reply == null) return;
            var message = new JsonObject { ["cmd"] = cmd };
            if (sn != 0) { message["ret"] = cmd; message["sn"] = sn; }
            if (sys != null) message["sys"] = sys;
            message["data"] = reply;
            if (sn != 0 || sys != null) Send(message);
        }

        /// <summary>Sends one framed message (a reply or a push).</summary>
        public void Send(JsonObject message)
        {
            string json = message.ToJsonString();
            string payload = Base64Payload ? Convert.ToBase64String(Encoding.UTF8.GetBytes(json)) : json;
            byte[] body = Encoding.UTF8.GetBytes(payload);
            var frame = new byte[4 + body.Length];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            body.CopyTo(frame, 4);
            try
            {
                lock (_writeLock) _stream.Write(frame, 0, frame.Length);
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Push(string sys, string cmd, JsonObject data) => Send(new JsonObject { ["cmd"] = cmd, ["sys"] = sys, ["data"] = data });

        public void Close()
        {
            try { _client.Close(); } catch (Exception) { }
        }
    }
}
