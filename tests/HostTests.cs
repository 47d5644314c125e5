// The main-game host's hand-offs (issue "the main-game host"): free spins counted and run from the server's game state
// without a bet, a feature that gets the main game back, and a fever the server keeps pending resumed when the machine is
// entered again. Each enters its machine from the lobby by a tap and forces the round with the server stand-in's hook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class HostTests
{
    static IDictionary State(IDictionary reply)
    {
        return (IDictionary)reply["game_state"];
    }

    [Fact]
    public void Feature_GetsTheMainGameBack_AndTheNextSpinRuns()
    {
        IMainGameHost host = SlotTests.EnterMachine(19);     // G20 WildWedding
        Wedding_FeatureRemote feature = UnityEngine.Object.FindObjectOfType<Wedding_FeatureRemote>();
        Assert.True(GameFixture.Server.ForceNextSpin(PlayerData.Instance.m_sAutoID, 1));
        IDictionary reply = SlotTests.Spin(host);
        Assert.True(reply.Contains("feature_map"), "the server started no feature");
        // the wedding waits in its end for the main game to take control back, and only then ends
        Assert.True(feature.IsMainControlBack);
        Assert.True(feature.IsEnding);
        Assert.False(feature.IsPlaying);
        Assert.Equal(Convert.ToDouble(reply["balance"]), PlayerData.Instance.m_dMoneyNum);
        SlotTests.Spin(host);
    }

    [Fact]
    public void FreeSpins_RunTheirCountWithoutTheBet_AndEndInTheMainGame()
    {
        IMainGameHost host = SlotTests.EnterMachine(0);
        double bet = GameData.Instance.TotalBet;
        double start = PlayerData.Instance.m_dMoneyNum;
        var replies = new List<IDictionary>();
        var shown = new List<double>();     // the balance shown while each spin waits for its reply
        EventHandler listen = (s, e) =>
        {
            replies.Add(((NetworkConnt.ReceiveDataArgs)e).m_Data);
            shown.Add(PlayerData.Instance.m_dMoneyNum);
        };
        NetworkConnt.Instance.ListenSpinCallbackEvent += listen;
        try
        {
            Assert.True(GameFixture.Server.ForceNextSpin(PlayerData.Instance.m_sAutoID, 2));
            Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
            Assert.True(Host.RunUntil(() => replies.Count > 0, 20f), "no SPIN reply");
            Assert.Equal(1, Convert.ToInt32(State(replies[0])["is_free"]));
            Assert.True(Host.RunUntil(() => replies.Count > 1, 20f), "the free spins did not start");
            Assert.Equal(NewAwardProcessCtrl.PlayMode.FreeGame, NewAwardProcessCtrl.Instance.GameMode);
            Assert.True(Host.RunUntil(() => host.IsReadyToSpin(), 150f), "the free game did not end");
        }
        finally
        {
            NetworkConnt.Instance.ListenSpinCallbackEvent -= listen;
        }
        IDictionary last = replies[replies.Count - 1];
        Assert.Equal(0, Convert.ToInt32(State(last)["is_free"]));
        Assert.Equal(Convert.ToInt32(State(last)["free_total_times"]), replies.Count - 1);
        Assert.Equal(start - bet, shown[0]);
        for (int i = 1; i < replies.Count; i++)
        {
            // no bet leaves the balance on a free spin, on the client or on the server
            Assert.Equal(Convert.ToDouble(replies[i - 1]["balance"]), shown[i]);
            Assert.Equal(Convert.ToDouble(replies[i - 1]["balance"]) + Convert.ToDouble(replies[i]["win"]), Convert.ToDouble(replies[i]["balance"]));
        }
        Assert.Equal(Convert.ToDouble(last["balance"]), PlayerData.Instance.m_dMoneyNum);
        Assert.Equal(Convert.ToDouble(State(last)["free_total_win"]), GameData.Instance.WinNum);
        Assert.Equal(NewAwardProcessCtrl.PlayMode.Normal, NewAwardProcessCtrl.Instance.GameMode);
        Assert.True(GameObject.Find("InputHandler").GetComponent<InputHandler>().IsButtonOn());
    }

    [Fact]
    public void PendingFever_IsResumed_OnEnteringTheMachineAgain()
    {
        const int machine = 25;     // G26 ChineseNewYear
        IMainGameHost host = SlotTests.EnterMachine(machine);
        IDictionary reply = null;
        EventHandler listen = (s, e) => reply = ((NetworkConnt.ReceiveDataArgs)e).m_Data;
        NetworkConnt.Instance.ListenSpinCallbackEvent += listen;
        try
        {
            Assert.True(GameFixture.Server.ForceNextSpin(PlayerData.Instance.m_sAutoID, 4));
            Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
            Assert.True(Host.RunUntil(() => reply != null, 20f), "no SPIN reply");
        }
        finally
        {
            NetworkConnt.Instance.ListenSpinCallbackEvent -= listen;
        }
        Assert.Equal(1, Convert.ToInt32(State(reply)["is_fever"]));

        // The player leaves before the fever is played: a new login, and a tap on the machine's icon again.
        GameFixture.BootToLobby(Host.DeviceId, true);
        GameIconControl icon = UnityEngine.Object.FindObjectsOfType<GameIconControl>().First(i => i.debugGameID == machine + 1);
        Assert.True(UICamera.Click(icon.gameObject));
        Assert.True(Host.RunUntil(() => MainGameAgent.Instance != null && MainGameAgent.Instance.getMainGameHostInstance() != null
            && MainGameAgent.Instance.getMainGameHostInstance().IsFeverProccess(), 60f), "the fever was not resumed; " + GameFixture.LastLines(10));
        host = MainGameAgent.Instance.getMainGameHostInstance();
        Assert.True(Host.RunUntil(() => host.IsReadyToSpin(), 120f), "the resumed fever did not end; " + GameFixture.LastLines(10));
        Assert.Equal(GameFixture.Server.BalanceOf(PlayerData.Instance.m_sAutoID), PlayerData.Instance.m_dMoneyNum);
        Assert.Equal(0, Convert.ToInt32(State(SlotTests.Spin(host))["is_fever"]));
    }
}
