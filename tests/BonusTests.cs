// The bonus games in their own scenes, one test per title: the machine entered by taps, the bonus forced on the
// server stand-in (ForceNextSpin 3), SPIN tapped, the loading scene's ENTER_BONUS_GAME and the bonus scene's row; the
// picks tapped and answered by the server's ENTER_NEXT_LEVEL, the total won shown as the server paid it, the result
// tapped, and the main game back, ready to spin, with the win on the balance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class BonusTests
{
    /// <summary>Enters the machine, forces the bonus and taps SPIN; steps until the bonus scene is loaded. The balance after the spin.</summary>
    internal static double EnterBonus(int machineNO)
    {
        GameFixture.EnterMachine(machineNO, 3);
        IDictionary reply = null;
        using (GameFixture.ListenToSpinReplies(r => reply = r))
        {
            Assert.True(UICamera.Click(SlotTests.Button("SPIN")));
            string scene = GameConfig.Instance.ConvertIndexToBGsceneName(machineNO);
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == scene, 60f), "the bonus scene was not loaded; " + GameFixture.LastLines(10));
        }
        return Convert.ToDouble(reply["balance"]);
    }

    /// <summary>
    /// Taps the first item that takes a tap, every half second (as a player taps on while the game shows a pick), until
    /// the game is over.
    /// </summary>
    internal static void Pick<T>(Func<T, GameObject> target, Func<bool> over, float interval = 0.5f) where T : Component
    {
        Pick(() => UnityEngine.Object.FindObjectsOfType<T>().Select(target), over, interval);
    }

    static void Pick(Func<IEnumerable<GameObject>> targets, Func<bool> over, float interval = 0.5f)
    {
        float end = Time.unscaledTime + 300f;
        while (!over() && Time.unscaledTime < end)
        {
            Host.Run(interval);
            GameObject next = targets().FirstOrDefault(UICamera.CanReceive);
            if (next != null && !over()) UICamera.Click(next);
        }
        Assert.True(over(), "the bonus did not end; " + GameFixture.LastLines(10));
    }

    /// <summary>
    /// The bonus's last reply paid the win shown (the balance it carries is the spin's plus the win); the result page is
    /// tapped and the main game gets control back with the server's balance (free spins the round also won may have been
    /// played by then).
    /// </summary>
    internal static void TapResultBackToMainGame(GameObject result, double balanceBefore, double win)
    {
        Assert.Equal(balanceBefore + win, PlayerData.Instance.m_dMoneyNum);
        Assert.True(Host.RunUntil(() => UICamera.CanReceive(result), 20f), "the result page takes no tap");
        Assert.True(UICamera.Click(result));
        GameFixture.BackInTheMainGame();
    }

    [Fact]
    public void Ocean_FourStagesOfTreasures_PaysTheMultipleTimesTheLineBet()
    {
        double balance = EnterBonus(1);
        OceanComment page = null;
        Pick<Treasure>(t => t.gameObject, () => (page = UnityEngine.Object.FindObjectOfType<OceanComment>()) != null && page._BonusWin.text != "");
        float win = OceanMain.GetBonusWin();
        Assert.Equal("$" + win.ToString("N0"), page._BonusWin.text);
        TapResultBackToMainGame(page.gameObject, balance, win);
    }

    [Fact]
    public void Bank_FifteenBanksThreeLives_PaysTheMultipleTimesTheLineBet()
    {
        double balance = EnterBonus(3);
        double spinWin = GameData.Instance.WinNum;
        PageComment page = null;
        Pick<BankBonus>(b => b.gameObject, () => (page = UnityEngine.Object.FindObjectOfType<PageComment>()) != null && page._BonusWin.text != "");
        float win = BankMain.GetBonusWin();
        Assert.Equal("$" + win.ToString("N0"), page._BonusWin.text);
        TapResultBackToMainGame(page.gameObject, balance, win);
        // Back in the main game, the bonus's total is shown in its result message and counted into the round's win.
        Assert.Equal(win.ToString("N0"), ((MainGameHost)MainGameAgent.Instance.getMainGameHostInstance()).m_ResultMsg.m_WinLabel.text);
        Assert.Equal(spinWin + win, GameData.Instance.WinNum);
    }

    /// <summary>G05 and G11: the actor, three stages of multiples and the multiplier, one pick each; taps while a pick is shown go nowhere.</summary>
    static void PlayMarcoPolo(int machineNO)
    {
        double balance = EnterBonus(machineNO);
        MarcoPolo_Comment page = null;
        Pick<HaItem>(i => i.gameObject, () => (page = UnityEngine.Object.FindObjectOfType<MarcoPolo_Comment>()) != null && page._BonusWin.text != "", 0.5f);
        float win = MarcoPolo_GameCore.GetBonusWin();
        Assert.Equal("$" + win.ToString("N0"), page._BonusWin.text);
        TapResultBackToMainGame(page.gameObject, balance, win);
    }

    [Fact]
    public void HappyHours_StagesOfOnePick_PaysTheSumTimesTheMultiplier()
    {
        PlayMarcoPolo(4);
    }

    [Fact]
    public void MarcoPolo_StagesOfOnePick_PaysTheSumTimesTheMultiplier()
    {
        PlayMarcoPolo(10);
    }

    [Fact]
    public void Monster_WheelSpinsThenAPickOfThree_PaysTheSumTimesThePick()
    {
        double balance = EnterBonus(5);
        MoComment page = null;
        Pick(() => UnityEngine.Object.FindObjectsOfType<MoTrigger>().Select(t => t.gameObject)
            .Concat(UnityEngine.Object.FindObjectsOfType<MoItem>().Select(i => i.gameObject)),
            () => (page = UnityEngine.Object.FindObjectOfType<MoComment>()) != null && page._BonusWinObj.GetComponent<UILabel>().text != "", 2f);
        float win = MoGameCore.GetBonusWin();
        Assert.Equal("$" + win.ToString("N0"), page._BonusWinObj.GetComponent<UILabel>().text);
        TapResultBackToMainGame(page.gameObject, balance, win);
    }

    [Fact]
    public void HalloWin_ADoorThenPumpkins_PaysTheLadderAndTheGold()
    {
        double balance = EnterBonus(24);
        FIFA_BG_PageComment page = null;
        // The doors stand over the pumpkins until the chosen one has opened; the player waits out each pick, which the
        // scene covers with its block (_CameraBlock) while it is resolved.
        Pick(() => UnityEngine.Object.FindObjectOfType<HalloWin_BG_ChooseManager>() != null
            ? UnityEngine.Object.FindObjectsOfType<HalloWin_BG_ChooseItem>().Select(d => d.gameObject)
            : UnityEngine.Object.FindObjectsOfType<HalloWin_BG_SelectItem>().Select(p => p.gameObject),
            () => (page = UnityEngine.Object.FindObjectOfType<FIFA_BG_PageComment>()) != null && page._BonusWin.text != "", 3f);
        float win = HalloWin_BG_BonusGameCore.GetBonusWin();
        Assert.Equal("$" + win.ToString("N0"), page._BonusWin.text);
        TapResultBackToMainGame(page.gameObject, balance, win);
    }

    [Fact]
    public void Gladiator_StagesOfWeapons_PaysTheWinningPicks()
    {
        double balance = EnterBonus(26);
        GladiatorBgResultBoard board = null;
        Pick<GladiatorBgChoiceBtn>(b => b.gameObject, () => (board = UnityEngine.Object.FindObjectOfType<GladiatorBgResultBoard>()) != null && board.m_TotalWin.text != "", 1f);
        double win = GameFixture.Server.BalanceOf(PlayerData.Instance.m_sAutoID).Value - balance;     // what the server paid
        Assert.Equal("$" + win.ToString("N0"), board.m_TotalWin.text);
        TapResultBackToMainGame(board.transform.Find("Start").gameObject, balance, win);
    }

    [Fact]
    public void ThreePigs_TheWolfBlowsAtThreeHouses_PaysThePiecesWon()
    {
        double balance = EnterBonus(29);
        ThreePigsBgResultControl result = null;
        // The player picks among the pieces its board marks as open to a pick.
        Pick(() =>
        {
            var suit = UnityEngine.Object.FindObjectOfType<ThreePigsBgMainSelectSuit>();
            return UnityEngine.Object.FindObjectsOfType<ThreePigsBgChoiceBtn>()
                .Where(b => suit.m_Stages[b.m_iStage].m_CanSelectMarks[b.m_iChoiceNum].activeInHierarchy).Select(b => b.gameObject);
        }, () => (result = UnityEngine.Object.FindObjectOfType<ThreePigsBgResultControl>()) != null && result.m_objResultTable.activeSelf, 1f);
        double win = GameFixture.Server.BalanceOf(PlayerData.Instance.m_sAutoID).Value - balance;     // what the server paid
        Assert.Equal("$" + win.ToString("N0"), result.m_Score.text);
        TapResultBackToMainGame(result.m_objResultTable.transform.Find("OK").gameObject, balance, win);
    }

    [Fact]
    public void Lost_TheChaseOnTheBoardThenAChest_PaysTheSquaresAndTheChest()
    {
        double balance = EnterBonus(7);
        LostPageComment page = null;
        Pick(() => UnityEngine.Object.FindObjectsOfType<LostMoveButton>().Select(b => b.gameObject)
            .Concat(UnityEngine.Object.FindObjectsOfType<LostChest>().Select(c => c.gameObject)),
            () => (page = UnityEngine.Object.FindObjectOfType<LostPageComment>()) != null && page._BonusWin.text != "", 1f);
        float win = LostMain.GetBonusWin();
        Assert.Equal("$" + win.ToString("N0"), page._BonusWin.text);
        TapResultBackToMainGame(page.gameObject, balance, win);
    }

    /// <summary>
    /// The board played with the server until the thief is caught (a round the thief escapes is played again), then a
    /// chest picked with no host to send it to (offline): it opens on its local bonus and the result shows.
    /// </summary>
    [Fact]
    public void Lost_AChestPickedOffline_OpensAndShowsTheResult()
    {
        Func<bool> chestOpen = () => UnityEngine.Object.FindObjectsOfType<LostChest>().Any(c => UICamera.CanReceive(c.gameObject));
        for (int round = 0; round < 10 && !chestOpen(); round++)
        {
            EnterBonus(7);
            Pick(() => UnityEngine.Object.FindObjectsOfType<LostMoveButton>().Select(b => b.gameObject),
                () => chestOpen() || UnityEngine.Object.FindObjectOfType<LostPageComment>()?._BonusWin.text is string text && text != "", 1f);
        }
        Assert.True(chestOpen(), "the thief was not caught in ten rounds");
        LostMain.HostProtocol host = LostMain.HostSend;
        LostMain.HostSend = null;
        try
        {
            Assert.True(UICamera.Click(UnityEngine.Object.FindObjectsOfType<LostChest>().First(c => UICamera.CanReceive(c.gameObject)).gameObject));
            LostPageComment page = null;
            Assert.True(Host.RunUntil(() => (page = UnityEngine.Object.FindObjectOfType<LostPageComment>()) != null && page._BonusWin.text != "", 60f), "no result after the chest; " + GameFixture.LastLines(10));
            Assert.Equal("$" + LostMain.GetBonusWin().ToString("N0"), page._BonusWin.text);
        }
        finally
        {
            LostMain.HostSend = host;
        }
    }

    /// <summary>
    /// A player who leaves the bonus midway comes back to it from the machine's icon (the start-game reply says the bonus
    /// waits): its scene starts again from the beginning, and so does the server's game, which pays what the result shows.
    /// </summary>
    [Fact]
    public void BonusLeftMidway_IsPlayedAgainFromTheMachine()
    {
        EnterBonus(3);
        Pick<BankBonus>(b => b.gameObject, () => GameFixture.CommandCount("ENTER_NEXT_LEVEL") > 0);
        GameFixture.BootToLobby(Host.DeviceId);
        GameFixture.TapMachineIcon(3);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Game04_AnimalMafia_BG", 60f), "the bonus did not come back");
        double balance = PlayerData.Instance.m_dMoneyNum;
        PageComment page = null;
        Pick<BankBonus>(b => b.gameObject, () => (page = UnityEngine.Object.FindObjectOfType<PageComment>()) != null && page._BonusWin.text != "");
        TapResultBackToMainGame(page.gameObject, balance, BankMain.GetBonusWin());
    }
}
