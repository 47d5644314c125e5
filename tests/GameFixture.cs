// The tests' shared start: the host as example/Program joins it (scene table, billing and Java plug-ins), the server
// stand-in in-process (one for the test run), the client's server settings pointed at it, and a boot that steps frames
// until the lobby scene is loaded. Each Boot() is a fresh install on a new device (a new guest player); a later boot in
// the same process logs in again through the game's own reconnect path (LoadScenePass.SetReconnectType).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameFixture
{
    static GameServer.Server s_server;
    static bool s_booted;
    static int s_devices;
    static int s_commandMark, s_requestMark;
    static readonly string s_root = Path.Combine(Path.GetTempPath(), "casino-tests-" + Environment.ProcessId);

    /// <summary>What the game logged since the last boot (type and message; an exception's message carries its stack).</summary>
    public static readonly List<KeyValuePair<LogType, string>> Log = new List<KeyValuePair<LogType, string>>();

    /// <summary>A fresh install on a new device, booted until the lobby scene is loaded.</summary>
    public static GameServer.Server Boot()
    {
        return BootToLobby("test-device-" + (++s_devices), true);
    }

    public static GameServer.Server BootToLobby()
    {
        return Boot();
    }

    /// <summary>
    /// Boots the device's player (its saved settings kept under its own folder) until the lobby scene is loaded.
    /// The server stand-in lives for the whole test run (keepServer is accepted for callers that name it).
    /// </summary>
    public static GameServer.Server BootToLobby(string deviceId, bool keepServer)
    {
        var server = StartBoot(deviceId);
        if (!Host.RunUntil(InLobby, 60f))
        {
            string file = Path.Combine(s_root, deviceId + "-boot.log");
            lock (Log) File.WriteAllLines(file, Log.ConvertAll(l => "[" + l.Key + "] " + l.Value));
            Assert.Fail("the lobby scene was not loaded (whole log: " + file + "); last log: " + LastLines(10));
        }
        return server;
    }

    /// <summary>The server stand-in of the test run, started (with the host's scene table and plug-ins) on first use.</summary>
    public static GameServer.Server Server
    {
        get
        {
            if (s_server == null)
            {
                Scenes.Register(Host.Scenes);
                Billing.StorePlugins.Install();
                Device.AndroidActivity.Install();
                Host.ResourcesFolder = FindUp(Path.Combine("src", "Resources"));
                Host.Sink = (type, message, stack) =>
                {
                    if (type == LogType.Exception && !string.IsNullOrEmpty(stack)) message += "\n" + stack;
                    lock (Log) Log.Add(new KeyValuePair<LogType, string>(type, message));
                };
                s_server = GameServer.Server.Start(new GameServer.ServerOptions { ConfigKey = Program.ConfigKey, Seed = 1, GameAssembly = typeof(NetworkConnt).Assembly });
                Host.BeforeBoot += () => Program.PointServersAt(s_server, "127.0.0.1");
            }
            return s_server;
        }
    }

    /// <summary>Starts the server if needed, points the client at it and loads the boot scene (one frame), without waiting.</summary>
    public static GameServer.Server StartBoot(string deviceId)
    {
        var server = Server;
        // The last test's user-data request is answered before the app restarts (a restart mid-request would leave it pending).
        if (s_booted) Host.RunUntil(() => !NetworkConnt.Instance.getIsUpdatingUserInfo(), 10f);
        lock (Log) Log.Clear();
        s_commandMark = s_server.Commands.Count;
        s_requestMark = s_server.RequestLog.Count;
        Host.DeviceId = deviceId;
        Host.RootFolder = Path.Combine(s_root, deviceId);
        // A later boot in this process: the game's static state outlives the engine's reset, so it logs in again as a reconnect does,
        // bound for the lobby as a launch is; and as a fresh launch it holds no session token yet, so nothing but the login goes out first.
        if (s_booted)
        {
            LoadScenePass.SetReconnectType(LoginType.GuestLogin);
            GameManager.Instance.changeStatusWithoutLoadScene(GameManager.State.Lobby);
            typeof(NetworkConnt).GetField("m_bIsTokenAvailable", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(NetworkConnt.Instance, false);
            // Nor the server site yet: the boot's new network objects (the company-account client) take it again.
            typeof(NetworkConnt).GetField("m_bIsGetServerWebSite", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(NetworkConnt.Instance, false);
        }
        s_booted = true;
        Host.Boot();
        return server;
    }

    /// <summary>The commands the server answered since the last boot began: (cmd_name, status id).</summary>
    public static List<(string Name, int Status)> Commands()
    {
        var all = s_server.Commands;
        var since = new List<(string Name, int Status)>();
        for (int i = s_commandMark; i < all.Count; i++) since.Add(all[i]);
        return since;
    }

    /// <summary>The requests the server answered since the last boot began (e.g. "GET /config/website.sc 200").</summary>
    public static List<string> Requests()
    {
        var all = s_server.RequestLog;
        var since = new List<string>();
        for (int i = s_requestMark; i < all.Count; i++) since.Add(all[i]);
        return since;
    }

    public static bool InLobby()
    {
        string scene = SceneManager.GetActiveScene().name;
        return scene == GameConfig.Instance.LobbySceneName || scene == GameConfig.Instance.VIPLobbySceneName;
    }

    /// <summary>The last lines of the game's log, for failure messages.</summary>
    public static string LastLines(int count)
    {
        lock (Log)
        {
            var lines = new List<string>();
            for (int i = Math.Max(0, Log.Count - count); i < Log.Count; i++) lines.Add(Log[i].Value);
            return string.Join("\n", lines);
        }
    }

    /// <summary>Looks up from the test binaries and from this source file (the binaries may sit outside the tree, --artifacts-path).</summary>
    static string FindUp(string relative, [System.Runtime.CompilerServices.CallerFilePath] string source = "")
    {
        foreach (var start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
            for (var d = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, relative))) return Path.Combine(d.FullName, relative);
        return null;
    }
}
