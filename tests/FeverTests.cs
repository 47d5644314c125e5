// The slot titles' fever games, one test a title: the machine is entered from the lobby by its icon, the server
// stand-in makes the next spin start the fever (ForceNextSpin 4), SPIN is tapped and frames are stepped (with the
// title's own taps, where its fever waits for a pick) until the fever has run to its total win and the main game goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class FeverTests
{
    /// <summary>
    /// Runs a machine's fever from a forced spin back to its main game; tap is called each frame while the fever runs
    /// (the player's picks). The total the server paid is what the title shows when the fever ends: the win label, or
    /// the share panel it closes with (shared); the main game then goes on (with the free spins the same spin won), the top
    /// bar showing the server's balance. Where the player buys the fever's spins (bought), the n-th step after the first
    /// cost n times the bet.
    /// </summary>
    static void RunFever(int machineNO, Action tap = null, bool shared = false, bool bought = false)
    {
        IMainGameHost host = GameFixture.EnterMachine(machineNO, 4);
        string ark = PlayerData.Instance.m_sAutoID;
        IDictionary spin = null;
        int steps = 0;
        EventHandler onStep = (s, e) => steps++;
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += onStep;
        try
        {
            using (GameFixture.ListenToSpinReplies(r => spin = spin ?? r))
            {
                Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
                Assert.True(Host.RunUntil(() => host.IsFeverProccess(), 30f), "the fever did not start; " + GameFixture.LastLines(10));
                Assert.True(Host.RunUntil(() =>
                {
                    if (tap != null) tap();
                    return !host.IsFeverProccess();
                }, 300f), "the fever did not end; " + GameFixture.LastLines(10));
            }
        }
        finally
        {
            NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= onStep;
        }
        Assert.True(steps > 1, "the fever sent no steps");
        double win = GameFixture.Server.BalanceOf(ark).Value - Convert.ToDouble(spin["balance"]) + (bought ? steps * (steps - 1) / 2 * GameData.Instance.TotalBet : 0);
        if (shared)
            Assert.Equal(win.ToString("N0"), UnityEngine.Object.FindObjectOfType<EffectManager>().m_SharePanel.m_dWinNumLabel.text);
        else
            Assert.Equal(win, GameData.Instance.WinNum);
        Assert.True(Host.RunUntil(() => host.IsReadyToSpin(), 120f), "the main game did not go on; " + GameFixture.LastLines(10));
        Assert.Equal(GameFixture.Server.BalanceOf(ark).Value, PlayerData.Instance.m_dMoneyNum);
        UILabel bar = BarManager.Instance.GetTopBarControl().m_MoneyNumber.GetComponent<UILabel>();
        Assert.True(Host.RunUntil(() => bar.text == PlayerData.Instance.m_dMoneyNum.ToString("N0"), 10f), "the top bar shows " + bar.text);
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

    /// <summary>The OK button of the share panel a fever closes with (a tap closes it).</summary>
    static void TapShareOK()
    {
        UICamera.Click(UnityEngine.Object.FindObjectOfType<EffectManager>().m_SharePanel.transform.Find("OK").gameObject);
    }

    static T Fever<T>() where T : FeverGameBase
    {
        return (T)FeverGameAgent.Instance.FeverGame;
    }

    /// <summary>
    /// A fever won on the last spin before the player left, resumed from START_GAME's map when the machine is entered
    /// again (a new login, the machine's icon); it runs to its end and the main game goes on with the server's balance.
    /// </summary>
    static void ResumeFever(int machineNO, Action tap = null)
    {
        IMainGameHost left = GameFixture.EnterMachine(machineNO, 4);
        SlotTests.TapSpin();
        GameFixture.BootToLobby(Host.DeviceId);
        GameFixture.TapMachineIcon(machineNO);
        int steps = 0;
        EventHandler onStep = (s, e) => steps++;
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += onStep;
        try
        {
            IMainGameHost host = GameFixture.WaitForMainGame(h => h != left && h.IsFeverProccess(), "the fever was not resumed");
            Assert.True(Host.RunUntil(() => { tap?.Invoke(); return host.IsReadyToSpin(); }, 300f), "the resumed fever did not end; " + GameFixture.LastLines(10));
        }
        finally
        {
            NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= onStep;
        }
        Assert.True(steps > 0, "the resumed fever sent no steps (machine " + machineNO + ")");
        Assert.Equal(GameFixture.Server.BalanceOf(PlayerData.Instance.m_sAutoID).Value, PlayerData.Instance.m_dMoneyNum);
    }

    [Fact]
    public void ResumedFevers_RecoverTheirPicksLocksAndSpinsToTheEnd()
    {
        // G18 starts again at its cards, whose strips the recovery map carries; G35 locks again the cells the map
        // marks with its symbol; G30 and G33 go straight to their spins, which the server takes as spins; G38 takes
        // its spins left from the map.
        ResumeFever(17, () =>
        {
            Heroines_MG_FeverGame fever = Fever<Heroines_MG_FeverGame>();
            if (fever.GameStatus != Heroines_MG_FeverGame.GameStatus_.WAIT_PLAYER) return;
            UICamera.Click(fever.m_feverItemList[1].gameObject);
            UICamera.Click(fever.m_resultTableTwn.transform.Find("OK").gameObject);
        });
        ResumeFever(34, TapShareOK);
        ResumeFever(29, () => { UICamera.Click(Fever<ThreePigsMgFeverMainControl>().m_ObjSpinButton); TapShareOK(); });
        ResumeFever(32, TapShareOK);
        ResumeFever(37);
    }

    [Fact]
    public void G10_Alice_FeverClocksGiveAliceHerJumpsAcrossTheReels()
    {
        // Each clock stage takes a tap on a face once the faces have come in.
        RunFever(9, () => UICamera.Click(Fever<G10_FeverGameNew>().m_Clock.ClockFaceCenter.transform.Find("Touch").gameObject));
    }

    [Fact]
    public void G12_GodOfWild_FeverRespinsWithLockedWilds()
    {
        RunFever(11);
    }

    [Fact]
    public void G26_ChineseNewYear_FeverStartsOnTheTapAndRespins()
    {
        RunFever(25, Taps(() => Fever<NewYearFeverCore>().FeverStartClickObj), true);
    }

    [Fact]
    public void G18_Heroines_FeverCardPickedThenItsFreeSpinsTimesItsMultiplier()
    {
        // While the fever waits for the player: a card of the pick table, then the result table's button.
        RunFever(17, () =>
        {
            Heroines_MG_FeverGame fever = Fever<Heroines_MG_FeverGame>();
            if (fever.GameStatus != Heroines_MG_FeverGame.GameStatus_.WAIT_PLAYER) return;
            UICamera.Click(fever.m_feverItemList[1].gameObject);
            UICamera.Click(fever.m_resultTableTwn.transform.Find("OK").gameObject);
        });
    }

    [Fact]
    public void G19_CandyShop_FeverFreeSpinsOpenTheCandyJarsOfTheirKeys()
    {
        RunFever(18, null, true);
    }

    [Fact]
    public void G21_Aladdin_FreeSpinsRunTheirCountAndShowThePickedCardOverTheCellsItTurns()
    {
        // The G21 fever (its class opens the first box itself; the player taps a card of the nine once they are shown) and
        // its stage 3 (AladdinFreeSpinManager): once the card is picked, the server makes the first free spin
        // turn cells; the picked card shows over each of them, then stands on the main reels (card code + 20) until the
        // next spin. Every free spin is asked for and answered, to the last, before the total is handed back.
        var answers = new List<Dictionary<int, object>>();
        int shown = 0, onReels = 0;
        string sprite = null;
        EventHandler onStep = (s, e) =>
        {
            var map = new Dictionary<int, object>();
            foreach (IDictionary kv in (IList)((NetworkConnt.ReceiveFeverNextLevelArgs)e).m_FeverData["fever_map"]) map[Convert.ToInt32(kv["key"])] = kv["value"];
            if (map.ContainsKey(1)) answers.Add(map);
            if (map.ContainsKey(1) && Convert.ToInt32(map[1]) == 2) GameFixture.Server.ForceNextSpin(PlayerData.Instance.m_sAutoID, 2);
        };
        Action pick = Taps(() => Fever<AladdinFeverCore>().m_AladdinScatterCardManager.m_ScatterCardObjList[4]);
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += onStep;
        try
        {
            RunFever(20, () =>
            {
                pick();
                AladdinFreeSpinManager free = Fever<AladdinFeverCore>().m_AladdinFreeSpinManager;
                var cards = free.m_FreeSpinSpecialSymbolList.Where(c => c.gameObject.activeSelf).Select(c => c.m_SpCardNormalSymbol)
                    .Concat(free.m_FreeSpinOriginSymbolList.Where(c => c.gameObject.activeSelf).Select(c => c.m_SpCardNormalSymbol)).ToList();
                if (shown == 0 && cards.Count > 0) { shown = cards.Count; sprite = cards[0].GetComponent<UISprite>().spriteName; }
                if (shown > 0 && onReels == 0 && cards.Count == 0)
                    onReels = ((MainGameHost)MainGameAgent.Instance.getMainGameHostInstance()).GetDataBufferAry().Count(v => v == Symbol() + 20);
            }, true);
        }
        finally
        {
            NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= onStep;
        }
        int Symbol() => Convert.ToInt32(answers.First(a => Convert.ToInt32(a[1]) == 2)[4]);
        var spins = answers.Where(a => Convert.ToInt32(a[1]) == 3).ToList();
        Assert.Equal(Convert.ToInt32(spins[0][7]), spins.Count);
        Assert.Equal(0, Convert.ToInt32(spins.Last()[6]));
        int turned = ((IList)spins[0][11]).Cast<IList>().Sum(reel => reel.Cast<object>().Count(v => Convert.ToInt32(v) == 1));
        Assert.True(turned >= 9, "the forced free spin turned no cells");
        Assert.Equal(turned, shown);
        Assert.Equal("Card_" + Symbol(), sprite);
        Assert.Equal(turned, onReels);
    }

    [Fact]
    public void G22_RobinHood_FeverArrowsSpreadWildsUntilAStepPaysNothing()
    {
        RunFever(21);
    }

    [Fact]
    public void G24_Xmas_FeverWizardsWalkToTheGifts_ThenSpinAgain()
    {
        RunFever(23, null, true);
        SlotTests.Spin(MainGameAgent.Instance.getMainGameHostInstance());   // SPIN is back once the fever has ended
    }

    [Fact]
    public void G31_IntoTheMine_FeverLocksTheDiamondsAndRespinsAroundThem()
    {
        RunFever(30);
    }

    [Fact]
    public void G32_MonsterBuster_FeverRespinsAroundTheLockedSymbols()
    {
        RunFever(31);
    }

    [Fact]
    public void G33_FortunePanda_FeverPandaAddsAWildBeforeEachFreeSpin()
    {
        RunFever(32);
    }

    [Fact]
    public void G38_Volcano_FeverWildsStickForTheRestOfTheFreeSpins()
    {
        RunFever(37, null, true);
    }

    [Fact]
    public void G35_ThreeKingdoms_FeverLocksItsCornerSymbolUntilARespinLocksNothing()
    {
        RunFever(34);
    }

    [Fact]
    public void G35_ThreeKingdoms_TheBackKeyLeavesTheMachineForTheLobbyWithNothingThrown()
    {
        GameFixture.EnterMachine(34);
        Host.KeysHeld.Add(KeyCode.Escape);
        try { Host.Step(2); }
        finally { Host.KeysHeld.Clear(); }
        Assert.True(Host.RunUntil(GameFixture.InLobby, 60f), GameFixture.LastLines(10));
        GameFixture.NoExceptionLogged();
    }

    [Fact]
    public void G34_MaxBoxZombies_FeverSpinsKnifeTheZombiesIntoWilds()
    {
        // The fever ends on its result page's button.
        RunFever(33, () => UICamera.Click(Fever<G34_FeverGame>()._ResultPage.transform.Find("OK").gameObject));
    }

    [Fact]
    public void G28_Easter_FeverLocksTheReelsOfItsSymbolWhileRespinsLockMore()
    {
        RunFever(27, null, true);
    }

    [Fact]
    public void G27_Gladiator_FeverSpinsWithTwoWildReelsEach()
    {
        RunFever(26, TapShareOK, true);
    }

    [Fact]
    public void G30_ThreePigs_FeverSpinsBoughtByTapUntilOneLocksNothing_TheNthAtNTimesTheBet()
    {
        // The first spin bought is made to lock a cell more, so a second is bought: the two cost the bet and twice the
        // bet (ThreePigsMgFeverMainControl's own check), which the win shown then adds up to.
        int steps = 0;
        EventHandler onStep = (s, e) => { if (steps++ == 0) GameFixture.Server.ForceNextSpin(PlayerData.Instance.m_sAutoID, 2); };
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += onStep;
        try
        {
            RunFever(29, () => UICamera.Click(Fever<ThreePigsMgFeverMainControl>().m_ObjSpinButton), true, true);
        }
        finally
        {
            NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= onStep;
        }
        Assert.True(steps > 2, "no second spin was bought");
    }
}
