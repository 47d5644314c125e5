// The start's server side: the server stand-in (stubs/GameServer) in-process, and every server address the code
// names pointed at it (cloud config files, patch roots, the company account host). The config files' key is a
// setting that the client (BaseFunc.st_sConfigKey) and the server (ServerOptions.ConfigKey) share.
using System;
using UnityEngine;
using UnityEngine.Hosting;

public static partial class Program
{
    /// <summary>The key of the cloud config files (website.sc); CASINO_CONFIG_KEY overrides it.</summary>
    public static readonly string ConfigKey = Environment.GetEnvironmentVariable("CASINO_CONFIG_KEY") ?? "casino-host-config";

    public static GameServer.Server Server { get; private set; }

    static partial void StartServer(string address)
    {
        Server = GameServer.Server.Start(new GameServer.ServerOptions
        {
            ConfigKey = ConfigKey,
            GameAssembly = typeof(NetworkConnt).Assembly,
            // the store's latest version and the servers' maintenance (CASINO_LATEST_VERSION, CASINO_MAINTENANCE=1)
            LatestVersion = Environment.GetEnvironmentVariable("CASINO_LATEST_VERSION") ?? Host.Version,
            Maintenance = Environment.GetEnvironmentVariable("CASINO_MAINTENANCE") == "1",
            Log = line => Debug.Log("[server] " + line),
        });
    }

    static partial void StopServer()
    {
        if (Server != null) Server.Stop();
        Server = null;
    }

    static partial void PointServersAt(string address)
    {
        PointServersAt(Server, address);
    }

    /// <summary>Points the client's server settings at a running stand-in reached at this machine's address.</summary>
    public static void PointServersAt(GameServer.Server server, string address)
    {
        string root = "http://" + (string.IsNullOrEmpty(address) ? "127.0.0.1" : address) + ":" + server.Port;
        BaseFunc.st_sConfigKey = ConfigKey;
        NetworkConnt.CloudArkWebSite_S3 = root;
        NetworkConnt.CloudArkWebSite_TS = root;
        NetworkConnt.CloudTestWebSite_S3 = root;
        NetworkConnt.CloudTestWebSite_TS = root;
        ArgsCtrl.Instance.m_sPatchUrl_S3 = root + "/patch";
        ArgsCtrl.Instance.m_sPatchUrl_TS = root + "/patch";
        AnnounceCtrl.Instance.Init();
        AnnounceCtrl.Instance.m_sDelAstBundInfoLink = root + "/patch/assetbundle-info";
    }
}
