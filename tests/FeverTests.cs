// The slot titles' fever games (job S6), one test a title: the machine is entered from the lobby by its icon, the server
// stand-in makes the next spin start the fever (ForceNextSpin 4), SPIN is tapped and frames are stepped (with the
// title's own taps, where its fever waits for a pick) until the fever has run to its total win and the main game waits
// for the next spin. The total the server paid is what the title shows (the win label, or the share panel it closes
// with), and the balance is the server's.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class FeverTests
{
    /// <summary>
    /// Runs a machine's fever from a forced spin back to its main game; tap is called each frame while the fever runs
    /// (the player's picks). Returns the fever's win as the server paid it.
    /// </summary>
    static double RunFever(int machineNO, Action tap = null)
    {
        IMainGameHost host = SlotTests.EnterMachine(machineNO);
        string ark = PlayerData.Instance.m_sAutoID;
        Assert.True(GameFixture.Server.ForceNextSpin(ark, 4));
        IDictionary spin = null;
        int steps = 0;
        EventHandler onSpin = (s, e) => spin = ((NetworkConnt.ReceiveDataArgs)e).m_Data;
        EventHandler onStep = (s, e) => steps++;
        NetworkConnt.Instance.ListenSpinCallbackEvent += onSpin;
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += onStep;
        try
        {
            Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
            Assert.True(Host.RunUntil(() => host.IsFeverProccess(), 30f), "the fever did not start; " + GameFixture.LastLines(10));
            Assert.True(Host.RunUntil(() =>
            {
                if (tap != null && host.IsFeverProccess()) tap();
                return host.IsReadyToSpin();
            }, 300f), "the fever did not end; " + GameFixture.LastLines(10));
        }
        finally
        {
            NetworkConnt.Instance.ListenSpinCallbackEvent -= onSpin;
            NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= onStep;
        }
        Assert.True(steps > 1, "the fever sent no steps");
        double balance = GameFixture.Server.BalanceOf(ark).Value;
        Assert.Equal(balance, PlayerData.Instance.m_dMoneyNum);
        double win = balance - Convert.ToDouble(spin["balance"]);
        Assert.True(win > 0, "the fever paid nothing");
        return win;
    }

    /// <summary>The player's taps on the fever's buttons, each once, as soon as it takes a tap.</summary>
    static Action Taps(params Func<GameObject>[] buttons)
    {
        int next = 0;
        return () =>
        {
            if (next < buttons.Length && UICamera.Click(buttons[next]())) next++;
        };
    }

    /// <summary>The total on the share panel a fever closes with.</summary>
    static string SharedWin()
    {
        return UnityEngine.Object.FindObjectOfType<EffectManager>().m_SharePanel.m_dWinNumLabel.text;
    }

    static T Fever<T>() where T : FeverGameBase
    {
        return (T)FeverGameAgent.Instance.FeverGame;
    }

    [Fact]
    public void G10_Alice_FeverClocksGiveAliceHerJumpsAcrossTheReels()
    {
        // Each clock stage takes a tap on a face once the faces have come in.
        double win = RunFever(9, () => UICamera.Click(Fever<G10_FeverGameNew>().m_Clock.ClockFaceCenter.transform.Find("Touch").gameObject));
        Assert.Equal(win, GameData.Instance.WinNum);
    }

    [Fact]
    public void G12_GodOfWild_FeverRespinsWithLockedWilds()
    {
        Assert.Equal(RunFever(11), GameData.Instance.WinNum);
    }

    [Fact]
    public void G26_ChineseNewYear_FeverStartsOnTheTapAndRespins()
    {
        Assert.Equal(RunFever(25, Taps(() => Fever<NewYearFeverCore>().FeverStartClickObj)).ToString("N0"), SharedWin());
    }

    [Fact]
    public void G24_Xmas_FeverWizardsWalkToTheGifts()
    {
        Assert.Equal(RunFever(23).ToString("N0"), SharedWin());
    }
}
