// The tests' shared start: the host as example/Program joins it (scene table, billing and Java plug-ins), the server
// stand-in in-process (one for the test run), the client's server settings pointed at it, and a boot that steps frames
// until the lobby scene is loaded. Each Boot() is a fresh install on a new device (a new guest player); a later boot in
// the same process logs in again through the game's own reconnect path (LoadScenePass.SetReconnectType), or, where the
// device saved a company account, through the launch's own path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    static bool s_booted, s_relaunch;
    static int s_devices;
    static int s_commandMark, s_requestMark;
    static readonly string s_root = Path.Combine(Path.GetTempPath(), "casino-tests-" + Environment.ProcessId);

    /// <summary>What the game logged since the last boot (type and message; an exception's message carries its stack).</summary>
    public static readonly List<KeyValuePair<LogType, string>> Log = new List<KeyValuePair<LogType, string>>();

    /// <summary>A fresh install on a new device, booted until the lobby scene is loaded.</summary>
    public static GameServer.Server Boot()
    {
        return BootToLobby("test-device-" + (++s_devices));
    }

    /// <summary>
    /// Boots the device's player (its saved settings kept under its own folder) until the lobby scene is loaded.
    /// </summary>
    public static GameServer.Server BootToLobby(string deviceId)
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
                s_server = GameServer.Server.Start(new GameServer.ServerOptions { ConfigKey = Program.ConfigKey, Seed = 1, GameAssembly = typeof(NetworkConnt).Assembly, LatestVersion = Host.Version });
                Host.BeforeBoot += () => Program.PointServersAt(s_server, "127.0.0.1");
                Host.BeforeBoot += Relaunch;
                // A launch holds no resource manager of the last one (the last run's lobby made one again as it was torn down,
                // with that device's content).
                Host.BeforeBoot += () => typeof(MonoSingleton<ResourceManager>).GetField("st_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                // Nor the tournament results the last run's player had still to be shown (the lobby holds the bar's coins and gems back by them).
                Host.BeforeBoot += () => TourRewardCtrl.Instance.m_ShowRewardList.Clear();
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
        // A later boot in this process: the game's static state outlives the engine's reset, so it logs in again as a reconnect does
        // (Relaunch, once the device's settings are loaded), bound for the lobby as a launch is; and as a fresh launch it holds no session token yet, so nothing but the login goes out first.
        if (s_booted)
        {
            s_relaunch = true;
            GameManager.Instance.changeStatusWithoutLoadScene(GameManager.State.Lobby);
            GameManager.Instance.LastLobbyStatus = GameManager.State.Lobby;   // the normal lobby, whichever the last run left
            typeof(NetworkConnt).GetField("m_bIsTokenAvailable", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(NetworkConnt.Instance, false);
            // Nor the server site yet: the boot's new network objects (the company-account client) take it again.
            typeof(NetworkConnt).GetField("m_bIsGetServerWebSite", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(NetworkConnt.Instance, false);
            GameManager.Instance.m_bIsSoundOn = true;   // the sound as a new launch holds it before its saved setting is read
            GameManager.st_sDocumentFolder = Application.persistentDataPath;   // the device's own documents folder
        }
        s_booted = true;
        Host.Boot();
        return server;
    }

    /// <summary>
    /// A later boot, once the device's settings are loaded: a device whose saved login is a company account takes it as a
    /// launch does (LoginData's start-up read of the saved network); another logs in again as a guest, as a reconnect does.
    /// </summary>
    static void Relaunch()
    {
        if (!s_relaunch) return;
        s_relaunch = false;
        if (LoginData.Instance.GetLastConnectType() == dalverex.ark.SocialNetworks.DALVEREX) LoginData.Instance.m_bIsDALVEREXConnect = true;
        else LoadScenePass.SetReconnectType(LoginType.GuestLogin);
    }

    /// <summary>The commands the server answered since the last boot began: (cmd_name, status id).</summary>
    public static List<(string Name, int Status)> Commands()
    {
        var all = s_server.Commands;
        var since = new List<(string Name, int Status)>();
        for (int i = s_commandMark; i < all.Count; i++) since.Add(all[i]);
        return since;
    }

    /// <summary>How often the server answered the command since the last boot began.</summary>
    public static int CommandCount(string name)
    {
        return Commands().Count(c => c.Name == name);
    }

    /// <summary>Whether the server answered the command with the status since the last boot began.</summary>
    public static bool Answered(string name, int status)
    {
        return Commands().Contains((name, status));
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

    /// <summary>
    /// A fresh player enters the machine: its spins start only the rounds a test forces (a drawn bonus, fever or free spins
    /// would lead a test of another round astray); a machine that opens at a higher level or VIP tier than a new player's is
    /// entered after the server has raised the player to it and the device has logged in again. Taps the machine's icon and
    /// steps until its main game waits for a spin; its host. Where forceNextSpin is given, the server starts that round on
    /// the player's next spin (ForceNextSpin: 1 a feature, 2 free spins, 3 the bonus game, 4 the fever).
    /// </summary>
    public static IMainGameHost EnterMachine(int machineNO, int forceNextSpin = 0)
    {
        GameServer.Server server = Boot();
        Assert.True(server.PlainSpins(PlayerData.Instance.m_sAutoID));
        GameInfo game = GameData.Instance.m_GamesInfoList.First(g => g.m_iGameID == machineNO + 1);
        if (PlayerData.Instance.m_iLvNum < game.m_iLimitedLevel || PlayerData.Instance.m_iVIPType < game.m_iVipLock)
        {
            Assert.True(server.SetLevel(PlayerData.Instance.m_sAutoID, Math.Max(game.m_iLimitedLevel, PlayerData.Instance.m_iLvNum)));
            if (PlayerData.Instance.m_iVIPType < game.m_iVipLock) Assert.True(server.RaiseVip(PlayerData.Instance.m_sAutoID, game.m_iVipLock));
            BootToLobby(Host.DeviceId);
        }
        TapMachineIcon(machineNO);
        IMainGameHost host = WaitForMainGame();
        Host.Step(5);
        if (forceNextSpin != 0) Assert.True(server.ForceNextSpin(PlayerData.Instance.m_sAutoID, forceNextSpin));
        return host;
    }

    /// <summary>Taps the machine's icon in the lobby (it must be open); a machine whose content the device does not hold
    /// yet is first downloaded by the Yes of the dialog the tap opens.</summary>
    public static void TapMachineIcon(int machineNO)
    {
        GameIconControl icon = UnityEngine.Object.FindObjectsOfType<GameIconControl>().First(i => i.debugGameID == machineNO + 1);
        Assert.True(icon.IsAvailable, "the machine's icon is not open");
        Assert.True(UICamera.Click(icon.gameObject));
        GameObject dialog = MachineStartMenu.Instance.m_DownloadDialogObj;
        if (!dialog.activeSelf) return;
        Assert.True(UICamera.Click(dialog.transform.Find("YesButton").gameObject));
        Assert.True(Host.RunUntil(() => icon.CanPlay, 30f), "the machine's content was not downloaded");
        Assert.True(UICamera.Click(icon.gameObject));
    }

    /// <summary>Steps until the machine's main game is there and ready (by default: it waits for a spin); its host.</summary>
    public static IMainGameHost WaitForMainGame(Func<IMainGameHost, bool> ready = null, string failure = "the machine's main game did not start")
    {
        IMainGameHost host = null;
        Assert.True(Host.RunUntil(() => MainGameAgent.Instance != null && (host = MainGameAgent.Instance.getMainGameHostInstance()) != null
            && (ready == null ? host.IsReadyToSpin() : ready(host)), 60f), failure + "; " + LastLines(10));
        return host;
    }

    /// <summary>
    /// Steps until the main game has control back: its machine's scene, ready to spin, its buttons on and the server's
    /// balance shown; its host.
    /// </summary>
    public static IMainGameHost BackInTheMainGame()
    {
        string scene = GameConfig.Instance.ConvertIndexToMGsceneName(GameData.Instance.sceneData.MachineNO);
        Func<IMainGameHost, bool> back = host => SceneManager.GetActiveScene().name == scene && host.IsReadyToSpin();
        WaitForMainGame(back, "the main game did not come back");
        return WaitForMainGame(host => back(host) && GameObject.Find("InputHandler").GetComponent<InputHandler>().IsButtonOn()
            && Server.BalanceOf(PlayerData.Instance.m_sAutoID) == PlayerData.Instance.m_dMoneyNum, "the main game's buttons are off or its balance is not the server's");
    }

    /// <summary>Hands each SPIN reply the server sends to onReply, until the listener returned is disposed.</summary>
    public static IDisposable ListenToSpinReplies(Action<IDictionary> onReply)
    {
        NetworkConnt network = NetworkConnt.Instance;
        EventHandler listen = (s, e) => onReply(((NetworkConnt.ReceiveDataArgs)e).m_Data);
        network.ListenSpinCallbackEvent += listen;
        return new Unlisten(() => network.ListenSpinCallbackEvent -= listen);
    }

    sealed class Unlisten : IDisposable
    {
        readonly Action m_Undo;
        public Unlisten(Action undo) { m_Undo = undo; }
        public void Dispose() { m_Undo(); }
    }

    /// <summary>The store's receipt for a purchase of the product (its pay id) paid on Google Play.</summary>
    public static string Receipt(string sku)
    {
        return "{\"pay_type\":\"GooglePlay\",\"signature\":\"test-signature\",\"signed_data\":\"{\\\"orderId\\\":\\\"GPA.test\\\",\\\"productId\\\":\\\"" + sku + "\\\"}\",\"sku\":\"" + sku + "\"}";
    }

    /// <summary>
    /// A purchase paid: the store answers the next purchase paid with the product's receipt, the tap on the button starts it
    /// (repeated until the server has the order where the button takes its first taps before it buys), and the billing side
    /// marks the order paid.
    /// </summary>
    public static void PaidPurchase(GameServer.Server server, string sku, GameObject button, bool tapUntilOrdered = false)
    {
        int orders = server.OrderIds.Count;
        Billing.StorePlugins.SetNextPurchasePaid(Receipt(sku));
        if (!tapUntilOrdered) Assert.True(UICamera.Click(button));
        Assert.True(Host.RunUntil(() => (!tapUntilOrdered || UICamera.Click(button)) && server.OrderIds.Count > orders, 10f), "no order for " + sku);
        Assert.True(server.MarkOrderPaid(server.OrderIds.Last()));
    }

    /// <summary>Fails when the game logged an exception since the last boot began.</summary>
    public static void NoExceptionLogged()
    {
        lock (Log) Assert.DoesNotContain(Log, l => l.Key == LogType.Exception);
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
