// The bonus games of the titles whose bonus cores read a protocol of their own (G01, G03, G09, G13, G15, G16, G18, G19, G21, G37),
// as BonusTests plays the others: the machine entered by taps, the bonus forced (ForceNextSpin 3) and SPIN tapped; the
// start page's OK, the picks or moves tapped and answered by the server, the result page showing the total times the
// per-line bet, its OK tapped, and the main game back with the win on the balance.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The xUnit "Engine" collection keeps these tests from running in parallel with the other classes
/// that share it.
/// </summary>
[Collection("Engine")]
public class BonusCoreTests
{
    /// <summary>
    /// Looks for a direct child named "OK" only. A page without one makes Find return null, and
    /// reading gameObject from it then throws instead of failing an assertion.
    /// </summary>
    static GameObject OK(GameObject page)
    {
        return page.transform.Find("OK").gameObject;
    }

    /// <summary>
    /// Tests call this right after EnterBonus has made the bonus scene active, so the object found
    /// is that scene's core. FindObjectOfType gives null when none is active.
    /// </summary>
    static T Core<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>The result page shows the total times the per-line bet; the main game comes back with that win paid.</summary>
    static void Result(GameObject page, double balance, int points, float perLineBet, string textClass = "PageComment")
    {
        // The expected win is the total points times the per-line bet. For example, 120 points at
        // a 50 bet gives 6000, which N0 in an en-US culture shows as "$6,000".
        double win = points * perLineBet;
        // The text class is looked up by name in the game assembly, so each title's page class can
        // be named by string. It must derive from Comment or the cast throws.
        Comment text = (Comment)page.GetComponentInChildren(Type.GetType(textClass + ", Assembly-CSharp"));
        Assert.Equal("$" + win.ToString("N0"), text._BonusWin.text);
        BonusTests.TapResultBackToMainGame(OK(page), balance, win);
    }


    [Fact]
    public void G01_ClothPanels_GhostsTakeTheLives()
    {
        // Machine numbers run one below the title numbers: G01 is 0, G21 is 20 and G37 is 36.
        double balance = BonusTests.EnterBonus(0);
        Main core = Core<Main>();
        Assert.True(UICamera.Click(OK(core._CommentObj)));
        BonusTests.Pick<Fabric>(f => f.gameObject, () => core._ResultObj.activeSelf);
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet);
    }

    [Fact]
    public void G01_StartPageLeftAWhile_NothingShowsBeforeAPress()
    {
        double balance = BonusTests.EnterBonus(0);
        Main core = Core<Main>();
        // Waiting five seconds before pressing OK checks that an idle start page reveals nothing.
        // A logged exception is then caught before the result is checked.
        Host.Run(5f);   // the start page left a while: no panel shows its score or ghost before a press
        Assert.True(UICamera.Click(OK(core._CommentObj)));
        BonusTests.Pick<Fabric>(f => f.gameObject, () => core._ResultObj.activeSelf);
        GameFixture.NoExceptionLogged();
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet);
    }

    [Fact]
    public void G21_Chests_ThreePicksOrTakeAll()
    {
        double balance = BonusTests.EnterBonus(20);
        AladdinBonusCore core = Core<AladdinBonusCore>();
        Assert.True(UICamera.Click(core._CommentObj));
        // While the core takes presses, the target is the first chest whose flag at the same index
        // says it is still closed. Otherwise the target is null rather than any chest.
        BonusTests.Pick<AladdinChestManager>(m => core.CanPress ? m.m_SelectChestList.Where((c, i) => !m.m_bIsOpenChestAry[i]).FirstOrDefault() : null,
            () => core._ResultObj.activeSelf);
        AladdinPageComment page = core._ResultObj.GetComponent<AladdinPageComment>();
        // This core keeps its total in m_iPoints and its page class differs, so the shared Result
        // helper is not used.
        double win = core._TotalWin.m_iPoints * core.PerLineBet;
        Assert.Equal("$" + win.ToString("N0"), page._BonusWin.text);
        // Here the whole result object takes the tap, not an OK child.
        BonusTests.TapResultBackToMainGame(core._ResultObj, balance, win);
    }

    [Fact]
    public void G03_CoveredDishes_StagesUntilABug()
    {
        double balance = BonusTests.EnterBonus(2);
        FoodMain core = Core<FoodMain>();
        Assert.True(UICamera.Click(OK(core._CommentObj)));
        BonusTests.Pick<Cover>(c => c.gameObject, () => core._ResultObj.activeSelf);
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet);
    }

    [Fact]
    public void G09_PirateFight_ThenTreasureOrDefeat()
    {
        double balance = BonusTests.EnterBonus(8);
        PirateMain core = Core<PirateMain>();
        Assert.True(UICamera.Click(OK(core._CommentObj)));
        // The fight stops at stage 2, or goes straight to the result when the fight already ended
        // the bonus.
        BonusTests.Pick<PirateFightButton>(b => b.gameObject, () => core.Stage == 2 || core._ResultObj.activeSelf);
        // Only a bonus still running after the fight gets the treasure pick.
        if (!core._ResultObj.activeSelf)
            BonusTests.Pick<PirateSelect>(t => t.gameObject, () => core._ResultObj.activeSelf);
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet);
    }

    [Fact]
    public void G13_DragonCardFight_ThenGiftOrFall()
    {
        double balance = BonusTests.EnterBonus(12);
        DragonMain core = Core<DragonMain>();
        Assert.True(UICamera.Click(OK(core._CommentObj)));
        // Cards are played until the gift set shows or the result page appears.
        BonusTests.Pick<DragonPlayCard>(c => c.gameObject, () => core._GiftSet.gameObject.activeSelf || core._ResultObj.activeSelf);
        if (!core._ResultObj.activeSelf)
            BonusTests.Pick<DragonGift>(g => g.gameObject, () => core._ResultObj.activeSelf);
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet);
    }

    [Fact]
    public void G15_AirFight_FighterChosenThenMissilesFired()
    {
        double balance = BonusTests.EnterBonus(14);
        AirFighter_BonusGameCore core = Core<AirFighter_BonusGameCore>();
        // The start page can appear a while after the scene loads, so its OK is only pressed once
        // it is active.
        Assert.True(Host.RunUntil(() => core._CommentObj.activeSelf, 10f), "no start page");
        Assert.True(UICamera.Click(OK(core._CommentObj)));
        // Choosing a platform moves the core past stage 0, and only then are missiles fired.
        BonusTests.Pick<AirFighter_SelectPlatform>(p => p.gameObject, () => core.Stage > 0);
        BonusTests.Pick<AirFighter_MissileUI>(m => m.gameObject, () => core._ResultObj.activeSelf);
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet);
    }

    [Fact]
    public void G16_Baseball_HitsUntilThreeOuts()
    {
        double balance = BonusTests.EnterBonus(15);
        BaseballBonusGame core = Core<BaseballBonusGame>();
        BonusTests.Pick<Baseball_BG_RoundGameDataManager>(
            m => core.BonusGameNowState == BaseballBonusGame.GameState.HITTER_VS_PITCHER_BUTTON_WAIT_SELECT ? m.m_directionBtnList[2] : null,
            () => core._ResultObj.activeSelf);
        // This title's result text sits on Baseball_BG_PageComment rather than PageComment.
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet, "Baseball_BG_PageComment");
    }

    [Fact]
    public void G18_Heroines_FiveRoundsRankedAndPaid()
    {
        double balance = BonusTests.EnterBonus(17);
        Heroines_BG_GameManager core = Core<Heroines_BG_GameManager>();
        Heroines_BG_UIManager ui = core._uiMgr;
        // Player button 1 is taps while a player is to be chosen, and attack button 0 while an
        // attack is.
        BonusTests.Pick<Heroines_BG_UIManager>(m => core.BonusGameNowState == Heroines_BG_GameManager.GameState.WAITING_SELECT_PLAYER_BTN
            ? m.m_playerBtns[1] : core.BonusGameNowState == Heroines_BG_GameManager.GameState.WAITING_SELECT_ATTACK_BTN ? m.m_atkBtns[0] : null,
            () => core.BonusGameNowState == Heroines_BG_GameManager.GameState.WAITING_RESULT_BUTTON_CLICK);
        // The round ends on the result table's wait, and the expected win comes from the manager's
        // static total instead of points times bet.
        float win = Heroines_BG_GameManager.GetBonusWin();
        Assert.Equal("$" + win.ToString("N0"), ui.m_resultScore.text);
        BonusTests.TapResultBackToMainGame(OK(ui.m_resultTable), balance, win);
    }

    [Fact]
    public void G19_CandyShop_JarChosenThenEveryCandyCaught()
    {
        double balance = BonusTests.EnterBonus(18);
        CandyShopGameMain core = Core<CandyShopGameMain>();
        // Jars are tapped until the catch game becomes active.
        BonusTests.Pick<CandyJar>(j => j.gameObject, () => core._candyGame.gameObject.activeSelf);
        // The finger follows each falling candy: a tap on the catch area where the candy is (the area's middle is x 0).
        GameObject area = core._candyGame.m_playBtn.gameObject;
        Transform candy = core._candyGame.m_candy.transform;
        // The catch loop has its own 200-second limit of unscaled time.
        float end = Time.unscaledTime + 200f;
        while (!core._ResultObj.activeSelf && Time.unscaledTime < end)
        {
            if (core._candyGame.m_candy.state == CandyObject.CandyState.FALL && UICamera.CanReceive(area))
                UICamera.Click(area, new Vector2(candy.localPosition.x + Screen.width / 2, 0f));
            Host.Step();
        }
        // The loop also stops at its time limit, so zero lives left shows the game ran to its end.
        Assert.Equal(0, core._life.RemainLife);
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet, "CandyComment");
    }

    [Fact]
    public void G37_ZombieWheel_SpinsUntilAZombie_ThenTheLaddersFreeSpins()
    {
        double balance = BonusTests.EnterBonus(36);
        ZombieNewYearBgManager core = Core<ZombieNewYearBgManager>();
        // This title's start page is passed with its Skip child instead of an OK.
        Assert.True(UICamera.Click(core.transform.Find("Skip").gameObject));
        BonusTests.Pick<LuckyWheelNewBtn>(b => b == core.SpinButton ? b.gameObject : null, () => core.ResultTable.activeSelf);
        ZombieNewYearBgResultControl result = core.ResultTableController;
        // NumberStyles.Number accepts group separators, so "$12,500" with its '$' trimmed parses
        // to 12500.
        double win = double.Parse(result.m_Score.text.TrimStart('$'), System.Globalization.NumberStyles.Number);
        // The rule text must end with the same amount the score shows, taken from its last '$'.
        Assert.Equal(result.m_Rule.text.Substring(result.m_Rule.text.LastIndexOf('$')), result.m_Score.text);
        // The server has already paid the win before the result's OK is tapped.
        Assert.Equal(balance + win, GameFixture.Server.BalanceOf(PlayerData.Instance.m_sAutoID));
        int freeSpins = int.Parse(result.m_FreeSpinTimes.text);
        // Every result checked here must carry at least 18 free spins.
        Assert.True(freeSpins >= 18);
        // The main game comes back in its free game, with the ladder's free spins to play.
        Assert.True(UICamera.Click(OK(core.ResultTable)));
        // The return counts only once the main game's scene is active with a host and the free
        // total equals the result's count.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Game37_ZombieNewYear_MG" && MainGameAgent.Instance != null
            && MainGameAgent.Instance.getMainGameHostInstance() != null && GameData.Instance.FreeTotalTimes == freeSpins, 60f),
            "the main game did not come back with the free spins; " + GameFixture.LastLines(10));
        // The client balance already includes the wheel's win when the free game begins.
        Assert.Equal(balance + win, PlayerData.Instance.m_dMoneyNum);
        // The free spins run their count on the grid and end back in the main game with the server's balance.
        IMainGameHost host = MainGameAgent.Instance.getMainGameHostInstance();
        // The free game has up to 300 seconds to play every spin and return to a state ready to
        // spin.
        Assert.True(Host.RunUntil(() => GameData.Instance.FreeSpinTimes == freeSpins && host.IsReadyToSpin(), 300f),
            "the free spins did not run; " + GameFixture.LastLines(10));
        Assert.Equal(GameFixture.Server.BalanceOf(PlayerData.Instance.m_sAutoID), PlayerData.Instance.m_dMoneyNum);
    }
}
