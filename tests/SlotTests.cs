// The slot machines' features: a spin on each reel stack (Default, Ver2, grid), auto play, the pay table and
// help (and the titles' own pay tables), the grand jackpot hit in a slot; then the rules they rest on: reel stop
// order and the spin's error path (line evaluation: SlotRuleTests). Each feature test enters the machine as the program
// does: lobby, a tap on the machine's icon (GameFixture.EnterMachine), the loading scene's START_GAME, the scene table's
// row, the host's start; it then taps SPIN and steps frames against the server stand-in. A machine that opens at a
// higher level than a new player's (the Ver2 G33 and grid G37) is entered after the server has raised the player to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class SlotTests
{
    internal static GameObject Button(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<UIComboButton>().First(b => b.name == name).gameObject;
    }

    /// <summary>Taps SPIN and steps until the server's SPIN reply has come; the reply.</summary>
    internal static IDictionary TapSpin()
    {
        IDictionary reply = null;
        using (GameFixture.ListenToSpinReplies(r => reply = r))
        {
            Assert.True(UICamera.Click(Button("SPIN")));
            Assert.True(Host.RunUntil(() => reply != null, 20f), "no SPIN reply");
        }
        return reply;
    }

    /// <summary>Taps SPIN and steps until the round is over; the SPIN reply the server sent.</summary>
    internal static IDictionary Spin(IMainGameHost host)
    {
        IDictionary reply = TapSpin();
        Assert.True(Host.RunUntil(() => host.IsReadyToSpin(), 30f), "the round did not end");
        return reply;
    }

    static int[] Ints(object list)
    {
        return ((IList)list).Cast<object>().Select(Convert.ToInt32).ToArray();
    }

    /// <summary>The codes a reel shows, from its lowest symbol up, and the slice of the server's result it owes (as the
    /// machine's symbol table shows each code).</summary>
    static void AssertReel(int[] shown, int[] reels, int from)
    {
        GameData gd = GameData.Instance;
        Assert.Equal(reels.Skip(from).Take(shown.Length).Select(c => gd.convertToResultIndex(gd.convertToSymbolIndex(c))).ToArray(), shown);
    }

    /// <summary>The win counted, the lines lit and the balance after the round are the server's.</summary>
    static void AssertRound(IDictionary reply, MainGameHost host)
    {
        double win = Convert.ToDouble(reply["win"]);
        Assert.Equal(win, GameData.Instance.WinNum);
        Assert.Equal(Convert.ToDouble(reply["balance"]), PlayerData.Instance.m_dMoneyNum);
        AwardDisplayControl award = host.AwardController;
        Assert.Equal(Ints(reply["lines"]).OrderBy(i => i), (award.AwardLineIDAry ?? new int[0]).OrderBy(i => i));
        Assert.True(Host.RunUntil(() => award.WinNumber.IsFinishAnim, 10f));
        Assert.Equal(win.ToString("N0"), award.WinNumber.GetLabelTxt);
    }

    [Fact]
    public void DefaultReels_StopOnTheServersResult()
    {
        MainGameHost host = (MainGameHost)GameFixture.EnterMachine(0);
        IDictionary reply = Spin(host);
        int[] reels = Ints(reply["reels"]);
        Wheel[] wheels = host.WheelControl.m_WheelAry;
        for (int i = 0; i < wheels.Length; i++)
        {
            AssertReel(wheels[i].GetWheelNowResult(), reels, i * 5);
        }
        AssertRound(reply, host);
    }

    [Fact]
    public void Ver2Reels_StopOnTheServersResult()
    {
        MainGameHostVer2 host = (MainGameHostVer2)GameFixture.EnterMachine(32);
        IDictionary reply = Spin(host);
        int[] reels = Ints(reply["reels"]);
        WheelNew[] wheels = host.m_WheelStateController.m_WheelManager.Wheels;
        for (int i = 0; i < wheels.Length; i++)
        {
            AssertReel(wheels[i].GetWheelNowResult(), reels, i * wheels[i].Symbols.Length);
        }
        AssertRound(reply, host);
    }

    [Fact]
    public void GridReels_StopOnTheServersResult()
    {
        MainGameHostPlus_Grid host = (MainGameHostPlus_Grid)GameFixture.EnterMachine(36);
        IDictionary reply = Spin(host);
        int[] reels = Ints(reply["reels"]);
        Wheel_Grid[] cells = host.WheelController.Wheels;
        for (int i = 0; i < cells.Length; i++)
        {
            AssertReel(cells[i].GetWheelNowResult(), reels, i * cells[i].Symbols.Length);
        }
        AssertRound(reply, host);
    }

    [Fact]
    public void AutoPlay_HeldSpinOpensTheTimesMenu_SpinsTheChosenTimesThenStops()
    {
        IMainGameHost host = GameFixture.EnterMachine(0);
        int spins = 0;
        IDictionary last = null;
        using (GameFixture.ListenToSpinReplies(r => { spins++; last = r; }))
        {
            GameObject spin = Button("SPIN");
            GameObject menu = spin.GetComponent<AutoPlayHandler>().m_TImesMenuRoot;
            Assert.True(UICamera.Hold(spin));
            Host.Run(1f);
            UICamera.Release(spin);
            Assert.True(menu.activeSelf);
            Host.Run(1f);
            Assert.Equal(0, spins);    // the hold's release is no tap
            GameObject option = menu.transform.GetChild(0).gameObject;
            int times = int.Parse(option.GetComponent<UILabel>().text);
            Assert.True(UICamera.Click(option));
            Assert.False(menu.activeSelf);
            Assert.True(Host.RunUntil(() => !spin.GetComponent<AutoPlayHandler>().OnAutoPlayMode && host.IsReadyToSpin(), 120f), "auto play did not end");
            Host.Run(2f);
            Assert.Equal(times, spins);
            Assert.Equal(0, GameData.Instance.m_iAutoPlayTImes);
            Assert.Equal(Convert.ToDouble(last["balance"]), PlayerData.Instance.m_dMoneyNum);
        }
    }

    [Fact]
    public void PayTableAndHelp_OpenOnTheirFirstPage_TurnPages_AndClose()
    {
        GameFixture.EnterMachine(0);
        PayTableControl pay = UnityEngine.Object.FindObjectOfType<PayTableControl>();
        Func<string, GameObject> control = name => pay.payTableControlRoot.transform.Find(name).gameObject;
        Assert.True(UICamera.Click(Button("PAY TABLE")));
        Host.Step();
        Assert.True(pay.payTablePageRoot.activeSelf);
        Assert.Equal(new[] { true, false, false }, pay.payTablePages.Select(p => p.activeSelf));
        for (int i = 0; i < 3; i++) Assert.True(UICamera.Click(control("Next")));
        Host.Step();
        Assert.Equal(new[] { false, false, true }, pay.payTablePages.Select(p => p.activeSelf));
        Assert.True(UICamera.Click(control("Previous")));
        Host.Step();
        Assert.Equal(new[] { false, true, false }, pay.payTablePages.Select(p => p.activeSelf));
        Assert.True(UICamera.Click(control("Close")));
        Host.Step();
        Assert.False(pay.payTablePageRoot.activeSelf);

        Assert.True(UICamera.Click(Button("HELP")));
        Host.Step();
        GameObject panel = GameHelp.Instance.NewGameHelp;
        Assert.NotNull(panel);
        Transform pages = panel.GetComponentsInChildren<GameHelperPage>(true)[0].transform.parent;
        Func<bool[]> shown = () => Enumerable.Range(0, pages.childCount).Select(i => pages.GetChild(i).gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { true, false, false, false }, shown());
        GameObject drag = panel.transform.Find("DragBoard").gameObject;
        Assert.True(UICamera.Drag(drag, new Vector2(-80, 0)));
        Assert.Equal(new[] { false, true, false, false }, shown());
        Assert.True(UICamera.Drag(drag, new Vector2(-80, 0)));
        Assert.Equal(new[] { false, true, false, false }, shown());    // one page per 0.25 s of dragging
        Host.Run(0.5f);
        Assert.True(UICamera.Drag(drag, new Vector2(-80, 0)));
        Assert.Equal(new[] { false, false, true, false }, shown());
        // The odds page: the first box shows the pays of symbol 10 that START_GAME's pay table gives, five of a kind first.
        IList odds = (IList)((IDictionary)NetworkConnt.Instance.getStartGameArgs().m_Data["odds"])["10"];
        string pays = string.Join("\n", Enumerable.Range(0, 5).Reverse().Where(n => Convert.ToInt32(odds[n]) > 0).Select(n => (n + 1) + "." + odds[n]));
        Assert.Equal(pays, pages.GetChild(2).GetComponentsInChildren<GameHelperOddBox>()[0].ValueLabel.text);
        Host.Run(0.5f);
        Assert.True(UICamera.Drag(drag, new Vector2(80, 0)));
        Assert.Equal(new[] { false, true, false, false }, shown());
        Assert.True(UICamera.Click(Button("HELP")));
        Assert.True(Host.RunUntil(() => panel == null, 5f), "the help panel did not close");
    }

    /// <summary>G21, G23 and G26 show a pay table of their own on HELP: it slides in on its first page (G23's and G26's
    /// with the server's odds), its buttons turn the pages (round from the first to the last) and close it.</summary>
    [Fact]
    public void TitlePayTables_OpenOnHelp_TurnPages_AndClose()
    {
        foreach (int machineNO in new[] { 20, 22, 25 })
        {
            GameFixture.EnterMachine(machineNO);
            GameObject opener = Button("HELP").GetComponent<UIButtonMessage>().target;
            GameObject table = (opener.GetComponent<AladdinPayTableButton>()?.PayTable as Component
                ?? opener.GetComponent<RainBowLuckPayTableButton>()?.PayTable as Component ?? opener.GetComponent<NewYearPayTableButton>().PayTable).gameObject;
            Func<string, GameObject> part = name => table.transform.Find(name).gameObject;
            Func<bool[]> shown = () => new[] { "Page1", "Page2", "Page3" }.Select(p => part(p).activeSelf).ToArray();
            Assert.False(table.activeSelf);
            Assert.True(UICamera.Click(Button("HELP")));
            Host.Run(1f);
            Assert.True(table.activeSelf, "machine " + machineNO);
            Assert.Equal(new[] { true, false, false }, shown());
            // G23's and G26's first page: each symbol's row (from code 10) shows its pays of START_GAME's odds, five of a kind first.
            IDictionary odds = (IDictionary)NetworkConnt.Instance.getStartGameArgs().m_Data["odds"];
            for (int code = 10; machineNO != 20 && code < 20; code++)
                Assert.Equal(string.Concat(((IList)odds[code.ToString()]).Cast<object>().Take(5).Reverse().Where(o => Convert.ToInt32(o) > 0).Select(o => " " + o + "\n")),
                    part("Page1/SymbolOdds_" + code + "/Symbol_Pay").GetComponent<UILabel>().text);
            Assert.True(UICamera.Click(part("Next")));
            Assert.Equal(new[] { false, true, false }, shown());
            Assert.True(UICamera.Click(part("Previous")));
            Assert.True(UICamera.Click(part("Previous")));
            Assert.Equal(new[] { false, false, true }, shown());
            Assert.True(UICamera.Click(part("Close")));
            Assert.True(Host.RunUntil(() => !table.activeSelf, 5f), "machine " + machineNO + "'s pay table did not close");
        }
    }

    /// <summary>The grand jackpot in the slots: a spin that hits the grand jackpot (forced on the server) ends on JackpotGrand's message,
    /// which counts up on its label the award the server paid; its collect button pays it, the balance is the
    /// server's, and the main game goes on.</summary>
    [Fact]
    public void GrandJackpot_ForcedHit_CountsTheAward_CollectPaysIt()
    {
        IMainGameHost host = GameFixture.EnterMachine(0);
        Assert.True(GameFixture.Server.ForceJackpot(PlayerData.Instance.m_sAutoID));
        IDictionary reply = TapSpin();
        JackpotGrand grand = null;
        Assert.True(Host.RunUntil(() => (grand = UnityEngine.Object.FindObjectOfType<JackpotGrand>()) != null, 20f), "no grand jackpot message");
        Assert.True(GameFixture.Answered("GET_JP_AWARD", 0));
        double award = GameFixture.Server.BalanceOf(PlayerData.Instance.m_sAutoID).Value - Convert.ToDouble(reply["balance"]);
        Assert.True(award > 0);
        UILabel counter = grand.GetComponentInChildren<NumberAnimation>().GetComponent<UILabel>();
        Assert.True(Host.RunUntil(() => counter.text == award.ToString("N0"), 30f), "the message did not count up to the award: " + counter.text);
        GameObject collect = grand.transform.Find("CollectButton").gameObject;
        Assert.True(Host.RunUntil(() => UICamera.Click(collect), 30f), "the collect button took no tap");
        Assert.False(host.IsReadyToSpin());
        Assert.True(Host.RunUntil(() => grand == null && host.IsReadyToSpin(), 10f), "the main game did not go on");
        Assert.Equal(Convert.ToDouble(reply["balance"]) + award, PlayerData.Instance.m_dMoneyNum);
        GameFixture.BackInTheMainGame();
    }

    /// <summary>The lines, bet and total-bet labels show the lines and bet InputHandler holds.</summary>
    internal static void AssertBetLabels(UILabel lines, UILabel bet, UILabel totalBet)
    {
        GameData data = GameData.Instance;
        Assert.Equal(data.sceneData.Lines.ToString(), lines.text);
        Assert.EndsWith("  x  " + data.BetPerLine.ToString("N0"), bet.text);
        Assert.Equal((data.sceneData.MaxWays != -1 ? data.MaxWaysTotalBet : data.TotalBet).ToString("N0"), totalBet.text);
    }

    [Fact]
    public void ControlBar_ShowsTheLinesAndBet_BetPlusAndMinusChangeThem()
    {
        GameFixture.EnterMachine(0);
        MainGameUIAgent bar = UnityEngine.Object.FindObjectOfType<MainGameUIAgent>();
        AssertBetLabels(bar.lineLabelUI, bar.betLabelUI, bar.totalBetLabelUI);
        double bet = GameData.Instance.BetPerLine;
        Assert.True(UICamera.Click(Button("BET Button+")));
        Host.Run(1f);
        Assert.NotEqual(bet, GameData.Instance.BetPerLine);
        AssertBetLabels(bar.lineLabelUI, bar.betLabelUI, bar.totalBetLabelUI);
        Assert.True(UICamera.Click(Button("BET Button-")));
        Host.Run(1f);
        Assert.Equal(bet, GameData.Instance.BetPerLine);
        AssertBetLabels(bar.lineLabelUI, bar.betLabelUI, bar.totalBetLabelUI);
    }

    [Fact]
    public void ControlBar_MaxLinesBelowMax_SpinsWithTheChosenProp()
    {
        GameFixture.EnterMachine(0);
        GameData.Instance.sceneData.Lines = 1;
        GameData.Instance.setPropsIndex(PropsInfo.PropsType.FreeSpinX1);   // as the props list sets it
        var sent = new List<PropsInfo.PropsType>();
        EventHandler listen = (s, e) => sent.Add(GameData.Instance.getPropsIndex());
        NetworkConnt.Instance.SendSpinEvent += listen;
        try
        {
            Assert.True(UICamera.Click(Button("MAX LINES")));
            Assert.True(Host.RunUntil(() => sent.Count > 0, 5f), "no spin after MAX LINES");
            Assert.Equal(PropsInfo.PropsType.FreeSpinX1, sent[0]);
            Assert.Equal(PropsInfo.PropsType.Default, GameData.Instance.getPropsIndex());
        }
        finally
        {
            NetworkConnt.Instance.SendSpinEvent -= listen;
        }
    }

    [Fact]
    public void ControlBar_BetPlusHeld_StepsTheBetOnItsOwn_ATapStepsOnce()
    {
        GameFixture.EnterMachine(32);   // opens at level 16: eight bets allowed
        UILabel label = UnityEngine.Object.FindObjectOfType<MainGameUIAgent>().betLabelUI;
        double[] bets = GameData.Instance.sceneData.BetList;
        Func<int> shown = () => Array.FindIndex(bets, b => label.text.EndsWith("  x  " + b.ToString("N0")));
        int start = shown();
        GameObject plus = Button("BET Button+");
        Assert.True(UICamera.Hold(plus));
        Host.Run(1.5f);
        UICamera.Release(plus);
        Host.Run(0.5f);
        int held = shown();
        Assert.True(held >= start + 3, "held 1.5 s, the bet went from step " + start + " to " + held);
        Assert.True(UICamera.Click(plus));
        Host.Run(0.5f);
        Assert.Equal(held + 1, shown());
    }

    [Fact]
    public void Spin_WithTooLittleBalance_SendsNoSpinAndOffersCoins()
    {
        IMainGameHost host = GameFixture.EnterMachine(0);
        int spins = 0;
        EventHandler listen = (s, e) => spins++;
        NetworkConnt.Instance.SendSpinEvent += listen;
        try
        {
            PlayerData.Instance.m_dMoneyNum = GameData.Instance.TotalBet - 1;
            Assert.True(UICamera.Click(Button("SPIN")));
            Host.Run(1f);
            Assert.Equal(0, spins);
            Assert.True(host.IsReadyToSpin());
            Assert.True(Root("InputHandler").GetComponent<InputHandler>().IsButtonOn());
            // The offer: the low-balance deal (TacoCtrl, the first time), else the coin store.
            Assert.NotNull(BarManager.Instance.GetTopBarControl().ShownPage);
            Assert.Same(BuyCtrl.s_TacoSaleInfo, BarManager.Instance.GetTopBarControl().GetNowFlashSaleInfo);
        }
        finally
        {
            NetworkConnt.Instance.SendSpinEvent -= listen;
        }
    }

    static GameObject Root(string name)
    {
        return GameObject.Find(name);
    }

    [Fact]
    public void Reels_StopLeftToRight()
    {
        MainGameHost host = (MainGameHost)GameFixture.EnterMachine(0);
        Wheel[] wheels = host.WheelControl.m_WheelAry;
        var order = new List<int>();
        for (int i = 0; i < wheels.Length; i++)
        {
            int n = i;
            wheels[i].OnWheelStopEvent += () => order.Add(n);
        }
        Spin(host);
        Assert.Equal(Enumerable.Range(0, wheels.Length), order);
    }
}
