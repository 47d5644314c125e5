// The slot titles' own rounds: each title's in-reel feature, free game and G47's rounds, entered as a
// player does (the machine's icon, then SPIN) with the round's trigger forced on the server stand-in (ForceNextSpin:
// 1 a feature, 2 free spins, 4 G47's egg pick), run to its win and back to the main game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class FeatureTests
{
    /// <summary>
    /// The feature turned every cell its map marks (map row r is the row r + 1 shown, a later round's rows after the
    /// first's) into what the title makes of the map's value (a wild unless said), the round counted the server's win
    /// and balance, and the main game has control back.
    /// </summary>
    static void AssertFeatureRound(IMainGameHost host, IDictionary reply, Func<int, int> shownFor = null)
    {
        Assert.True(reply.Contains("feature_map"), "the server started no feature: " + MiniJSON.Json.Serialize(reply));
        int[] shown = ((MainGameHost)host).GetDataBufferAry();
        int perReel = shown.Length / 5;
        var expected = new Dictionary<int, int>();
        IList map = (IList)reply["feature_map"];
        for (int r = 0; r < map.Count; r++)
            for (int w = 0; w < 5; w++)
            {
                int value = Convert.ToInt32(((IList)map[r])[w]);
                if (value != -1) expected[w * perReel + r % (perReel - 2) + 1] = shownFor != null ? shownFor(value) : GameData.Instance.WildID;
            }
        Assert.NotEmpty(expected);
        Assert.Equal(expected.Values, expected.Keys.Select(cell => shown[cell]));
        Assert.Equal(Convert.ToDouble(reply["win"]), GameData.Instance.WinNum);
        Assert.Equal(Convert.ToDouble(reply["balance"]), PlayerData.Instance.m_dMoneyNum);
        GameFixture.BackInTheMainGame();
    }

    [Fact]
    public void G05_Bottles_BreakRowsIntoWilds()
    {
        IMainGameHost host = GameFixture.EnterMachine(4, 1);
        AssertFeatureRound(host, SlotTests.Spin(host));
    }

    [Fact]
    public void G08_Books_OpenAndShowTheirSymbol()
    {
        IMainGameHost host = GameFixture.EnterMachine(7, 1);
        AssertFeatureRound(host, SlotTests.Spin(host), value => 8);
    }

    [Fact]
    public void G09_Bomb_BlowsNeighboursIntoWilds()
    {
        IMainGameHost host = GameFixture.EnterMachine(8, 1);
        AssertFeatureRound(host, SlotTests.Spin(host));
    }

    [Fact]
    public void G23_Rainbow_TurnsStarsWild()
    {
        IMainGameHost host = GameFixture.EnterMachine(22, 1);
        AssertFeatureRound(host, SlotTests.Spin(host));
    }

    [Fact]
    public void G11_Boats_StayWildForTheNextSpins()
    {
        IMainGameHost host = GameFixture.EnterMachine(10, 1);
        AssertFeatureRound(host, SlotTests.Spin(host));
    }

    [Fact]
    public void G33_Panda_DropsWilds()
    {
        IMainGameHost host = GameFixture.EnterMachine(32, 1);
        AssertFeatureRound(host, SlotTests.Spin(host));
    }

    [Fact]
    public void G20_Wedding_TurnsTheRowFromBrideToGroomWild()
    {
        IMainGameHost host = GameFixture.EnterMachine(19, 1);
        AssertFeatureRound(host, SlotTests.Spin(host));
    }

    [Fact]
    public void G21_Lamp_TurnsCellsIntoOneSymbolsLampForm()
    {
        IMainGameHost host = GameFixture.EnterMachine(20, 1);
        AssertFeatureRound(host, SlotTests.Spin(host), value => value + 10);
    }

    [Fact]
    public void G31_MineCars_TurnTheMiddleReelWild()
    {
        IMainGameHost host = GameFixture.EnterMachine(30, 1);
        AssertFeatureRound(host, SlotTests.Spin(host));
    }

    /// <summary>
    /// Forces free spins on the machine and runs them: the title's free game runs with them and shows its scenery, and
    /// is over at their end, the free game's total win is counted and the balance is the server's; the main game has
    /// control back. The replies of the free game (the spin that won it first).
    /// </summary>
    static List<IDictionary> RunFreeGame(int machineNO, Func<FreeGameBase, bool> sceneryShown)
    {
        IMainGameHost host = GameFixture.EnterMachine(machineNO, 2);
        FreeGameBase free = FreeGameAgent.Instance.FreeGame;
        Assert.NotNull(free);
        var replies = new List<IDictionary>();
        bool running = false, shown = false;
        using (GameFixture.ListenToSpinReplies(replies.Add))
        {
            Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
            Assert.True(Host.RunUntil(() =>
            {
                running |= free.IsRunning;
                shown |= free.IsRunning && sceneryShown(free);
                return replies.Count > 1 && host.IsReadyToSpin();
            }, 150f), "the free game did not end");
        }
        Assert.True(running && shown, "the free game did not show");
        Assert.False(free.IsRunning || sceneryShown(free), "the free game is still shown");
        IDictionary last = replies[replies.Count - 1];
        IDictionary state = (IDictionary)last["game_state"];
        Assert.Equal(Convert.ToInt32(state["free_total_times"]), replies.Count - 1);
        Assert.Equal(Convert.ToDouble(state["free_total_win"]), GameData.Instance.WinNum);
        Assert.Equal(Convert.ToDouble(last["balance"]), PlayerData.Instance.m_dMoneyNum);
        GameFixture.BackInTheMainGame();
        return replies;
    }

    [Fact]
    public void G20_FreeGame_TurnsTheSceneryToDuskForTheFreeSpins()
    {
        RunFreeGame(19, free => ((Wedding_FreeGame)free)._Backgrounds[1].GetComponent<TweenAlpha>().value > 0.99f);
    }

    [Fact]
    public void G28_FreeGame_ShowsItsBackgroundForTheFreeSpins()
    {
        RunFreeGame(27, free => ((Easter_FreeGame)free)._FreeGameBG.value > 0.99f);
    }

    /// <summary>G42: the wild wheels show over the reels while the free spins run, each stopping on the wild over a
    /// reel the server's result turned wild (the last free spin's, as they stand at the end); the multiplier wheel stops
    /// on the number each free spin's line wins were multiplied by, which its frame shows.</summary>
    [Fact]
    public void G42_WildReels_StopOnTheWildOverTheReelsTurnedWild()
    {
        List<IDictionary> replies = RunFreeGame(41, free => ((G42_FreeGame)free).m_WildWheelRoot.activeSelf && ((G42_FreeGame)free)._FreeGameBG.value > 0.99f);
        int[] reels = ((IList)replies[replies.Count - 1]["reels"]).Cast<object>().Select(Convert.ToInt32).ToArray();
        G42_FSWildSymbolWheel[] wheels = ((G42_FreeGame)FreeGameAgent.Instance.FreeGame).m_WildWheelCtrl.m_WildSymbolWheel;
        for (int i = 0; i < wheels.Length; i++)
        {
            bool wild = Enumerable.Range(1, 4).All(row => reels[i * 6 + row] == GameData.Instance.WildID);
            UISprite middle = wheels[i].m_Symbol.OrderBy(sprite => Math.Abs(sprite.transform.localPosition.y + 40)).First();
            Assert.Equal(wild ? "MG_Symbol_012" : "MG_Symbol_empty", middle.spriteName);
        }
        foreach (IDictionary free in replies.Skip(1))
            Assert.Equal(((IList)free["line_wins"]).Cast<IDictionary>().Sum(line => Convert.ToDouble(line["win"])) * Convert.ToInt32(free["free_multiple"]), Convert.ToDouble(free["win"]));
        Assert.Equal("x" + replies[replies.Count - 1]["free_multiple"], ((G42_FreeGame)FreeGameAgent.Instance.FreeGame).m_NumWheelCtrl.m_FrameEF.GetComponentInChildren<UILabelPlus>(true).text);
    }

    /// <summary>G47's pools show what the server's in-slot jackpot status holds (the four displays and the grand's
    /// own counter), each dimmed at the lowest bet level.</summary>
    [Fact]
    public void G47_JackpotPools_ShowTheServersPools_DimmedAtTheLowestBet()
    {
        GameFixture.EnterMachine(46);
        double[] pools = null;
        G47_JackpotDisplayCtrl display = G47_JackpotDisplayCtrl.Instance;
        display.OnJPStatusCallBack += (status, init) => pools = (double[])status.Clone();
        Host.Run(40f);   // the pools count up to what the server said, and are asked again
        Assert.NotNull(pools);
        Assert.True(pools[(int)G47_JackpotDisplayCtrl.JPAwardName.GRAND] >= 1000000 && pools[(int)G47_JackpotDisplayCtrl.JPAwardName.MINI] >= 10000);
        Assert.Equal(pools, display.m_JackpotPoolList.Select(pool => pool.m_HighestLabel.GetComponent<NumberCount>().currentNumber));
        Assert.Equal(pools[(int)G47_JackpotDisplayCtrl.JPAwardName.GRAND], UnityEngine.Object.FindObjectOfType<G47_InGameJpHandler>().m_GrandJpNumAnim.targetNumber);
        Assert.All(display.m_JackpotPoolList, pool => Assert.True(pool.m_Mask.activeSelf));
    }

    /// <summary>G47: raising the bet opens the lower jackpots (their pools' masks go, the big bar shows the level) and
    /// the spin's reels show the golden form of each open jackpot's symbol and the plain form of the others.</summary>
    [Fact]
    public void G47_BetLevel_OpensJackpotsAndSwapsTheirSymbols()
    {
        IMainGameHost host = GameFixture.EnterMachine(46);
        for (int i = 0; i < 3; i++)
        {
            Assert.True(UICamera.Click(SlotTests.Button("BET Button+")));
            Host.Step(2);
        }
        Host.Run(1f);
        Assert.Equal(G47_SpecialBetLineCtrl.BetLevel.Level_3, G47_SpecialBetLineCtrl.Instance.m_NowBetLevel);
        Assert.Equal(new[] { true, true, false, false }, G47_JackpotDisplayCtrl.Instance.m_JackpotPoolList.Select(pool => pool.m_Mask.activeSelf));
        Assert.True(G47_SpecialBetLineCtrl.Instance.m_SymbolChangeBarCtrl.m_BigBar.m_Root.activeSelf);
        int[] reels = ((IList)SlotTests.Spin(host)["reels"]).Cast<object>().Select(Convert.ToInt32).ToArray();
        Assert.DoesNotContain(reels, code => code == 12 || code == 13 || code == 20 || code == 21);
        Assert.Contains(reels, code => code == 10 || code == 11 || code == 22 || code == 23);
    }

    /// <summary>G47's egg pick: three bonus symbols open the egg board; the eggs tapped crack to the server's jackpots
    /// until one is found three times; its pool shows the win, which is counted and paid, and the main game goes on,
    /// to a second egg pick in the same visit.</summary>
    [Fact]
    public void G47_EggPick_ThreeOfAJackpotWinItsPool_TwiceInAVisit()
    {
        IMainGameHost host = GameFixture.EnterMachine(46);
        G47_FeverGame eggs = UnityEngine.Object.FindObjectOfType<G47_FeverGame>();
        for (int round = 0; round < 2; round++)
        {
            Assert.True(GameFixture.Server.ForceNextSpin(PlayerData.Instance.m_sAutoID, 4));
            IDictionary reply = null;
            using (GameFixture.ListenToSpinReplies(r => reply = r))
            {
                Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
                Assert.True(Host.RunUntil(() => reply != null && eggs.m_EggBoard.activeSelf, 20f), "the egg board did not open");
            }
            G47_EggCtrl last = null;
            foreach (GameObject egg in eggs.m_SelectItemList.m_SelectItemList)
            {
                if (!egg.GetComponent<BoxCollider>().enabled) break;   // the board takes no more picks once won
                Assert.True(UICamera.Click(egg));
                last = egg.GetComponent<G47_EggCtrl>();
                Host.Run(1.2f);
            }
            Assert.True(Host.RunUntil(() => eggs.IsEnding && host.IsReadyToSpin(), 20f), "egg pick " + (round + 1) + " did not end");
            int won = last.AwardID;    // the egg that found the jackpot the third time
            Assert.False(eggs.m_EggBoard.activeSelf);
            Assert.Equal(GameData.Instance.WinNum, G47_JackpotDisplayCtrl.Instance.m_JackpotPoolList[won].m_HighestLabel.GetComponent<NumberCount>().targetNumber);
            Assert.Equal(GameFixture.Server.BalanceOf(PlayerData.Instance.m_sAutoID), PlayerData.Instance.m_dMoneyNum);
            Assert.Equal(Convert.ToDouble(reply["balance"]) + GameData.Instance.WinNum, PlayerData.Instance.m_dMoneyNum);
            GameFixture.BackInTheMainGame();
        }
    }

    [Fact]
    public void G34_Knives_TurnZombieAnimalsWild()
    {
        IMainGameHost host = GameFixture.EnterMachine(33, 1);
        AssertFeatureRound(host, SlotTests.Spin(host));
    }

    [Fact]
    public void G32_FreeGame_ShowsItsBackgroundForTheFreeSpins()
    {
        RunFreeGame(31, free => ((G32_FreeGame)free)._FreeGameBG.value > 0.99f);
    }
}
