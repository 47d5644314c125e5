// The main-game host's hand-offs: free spins counted and run from the server's game state
// without a bet (a feature's hand-back is in FeatureTests, a resumed fever in FeverTests). The machine is entered from
// the lobby by a tap and the round forced with the server stand-in's hook.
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
    public void FreeSpins_RunTheirCountWithoutTheBet_AndEndInTheMainGame()
    {
        IMainGameHost host = GameFixture.EnterMachine(0, 2);
        double bet = GameData.Instance.TotalBet;
        double start = PlayerData.Instance.m_dMoneyNum;
        var replies = new List<IDictionary>();
        var shown = new List<double>();     // the balance shown while each spin waits for its reply
        using (GameFixture.ListenToSpinReplies(r => { replies.Add(r); shown.Add(PlayerData.Instance.m_dMoneyNum); }))
        {
            Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
            Assert.True(Host.RunUntil(() => replies.Count > 0, 20f), "no SPIN reply");
            Assert.Equal(1, Convert.ToInt32(State(replies[0])["is_free"]));
            Assert.True(Host.RunUntil(() => replies.Count > 1, 20f), "the free spins did not start");
            Assert.Equal(NewAwardProcessCtrl.PlayMode.FreeGame, NewAwardProcessCtrl.Instance.GameMode);
            Assert.True(Host.RunUntil(() => host.IsReadyToSpin(), 150f), "the free game did not end");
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
}
