// The PK battle tournament past its lobby: a room joined by taps (the ticket payment's round one), the battle's game, its
// result and the battle history's state; the ticket store a room opens for a player without tickets. Each starts from
// the lobby on the server stand-in, as the program gets there.
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;
using BattleTournament;

[Collection("Engine")]
public class BattleTests
{
    const int PkSpins = 20;   // the spins each side plays in a battle

    /// <summary>The lobby's battle button opens the PK lobby with the server's rooms; the first room's Join opens its ticket payment.</summary>
    static BattleTourMsgTicketPay JoinTheFirstRoom()
    {
        Assert.True(UICamera.Click(LobbyHost.Instance.transform.Find("BattleButton").gameObject));
        BattleTourRoomsCtrl rooms = null;
        Assert.True(Host.RunUntil(() => BattleTourLobby.Instance != null && (rooms = BattleTourLobby.Instance.m_BattleTourRoomsCtrl).m_RoomItemObj[0].activeSelf
                                        && GameFixture.Answered("PK_GET_LOBBY_INFO", 0), 20f), GameFixture.LastLines(10));
        Assert.True(UICamera.Click(rooms.m_RoomItemObj[0].transform.Find("JoinButton").gameObject));
        BattleTourMsgTicketPay pay = null;
        Assert.True(Host.RunUntil(() => (pay = Object.FindObjectOfType<BattleTourMsgTicketPay>()) != null && pay.gameObject.activeInHierarchy, 5f), GameFixture.LastLines(10));
        return pay;
    }

    [Fact]
    public void A_room_joined_by_taps_plays_its_battle_against_the_house_and_the_history_shows_its_result()
    {
        var server = GameFixture.Boot();
        Assert.True(server.GivePkTickets(PlayerData.Instance.m_sAutoID, 5));
        Assert.True(server.PlainSpins(PlayerData.Instance.m_sAutoID));   // no drawn free spins or bonus in the battle's twenty
        var pay = JoinTheFirstRoom();
        Assert.Equal("5", pay.m_PlayerCureentTicketsNum.text);
        Assert.True(UICamera.Click(pay.m_JoinRoundOneBtn.gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.Answered("PK_JOIN_ROUND", 0), 30f), GameFixture.LastLines(15));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == GameConfig.Instance.ConvertIndexToMGsceneName(GameData.Instance.sceneData.MachineNO), 30f), GameFixture.LastLines(15));
        // The house takes the empty seat after a wait, and the battle begins after a countdown: the server's clock runs on past both.
        long start = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 3600;
        server.SetClockInHour((int)start + 15);
        try
        {
            var host = MainGameAgent.Instance.getMainGameHostInstance();
            Assert.True(Host.RunUntil(() => GameFixture.Answered("PK_GET_BATTLE_STATUS", 0), 30f), GameFixture.LastLines(15));
            server.SetClockInHour((int)start + 30);
            Assert.True(Host.RunUntil(() => GameFixture.CommandCount("PK_GET_BATTLE_STATUS") >= 2 && host.IsReadyToSpin(), 30f), GameFixture.LastLines(15));
            Host.Step(5);
            for (int i = 0; i < PkSpins; i++) SlotTests.Spin(host);
            // The last spin ends the player's side; the house has played: the server's result shows in its window.
            BattleTourMsgBattleResult result = null;
            Assert.True(Host.RunUntil(() => (result = Object.FindObjectOfType<BattleTourMsgBattleResult>()) != null && result.gameObject.activeInHierarchy, 40f), GameFixture.LastLines(15));
            var shown = result.m_Window.Single(w => w.gameObject.activeSelf);
            Assert.True(shown is BattleTourWindowWin || shown is BattleTourWindowLose || shown is BattleTourWindowTie, shown.GetType().Name);

            // Back in the PK lobby the history shows the battle: won, its result waits to be confirmed (collected or taken
            // on to the next round); not won, it counts down the time left to retry.
            int lists = GameFixture.CommandCount("PK_UPDATE_USER_BATTLE_LIST");
            Assert.True(UICamera.Click(shown.transform.Find("m_LobbyBtn").gameObject));
            BattleTourMatchStateItem item = null;
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == GameConfig.Instance.BattleTournamentName && GameFixture.CommandCount("PK_UPDATE_USER_BATTLE_LIST") > lists
                                            && (item = Object.FindObjectOfType<BattleTourMatchStateItem>()) != null, 30f), GameFixture.LastLines(15));
            Host.Step(2);
            bool won = shown is BattleTourWindowWin;
            Assert.Equal(won, item.m_ResultBtn.m_BtnNormalObj.activeSelf);
            Assert.Equal(!won, item.m_ResultBtn.m_BtnCDObj.activeSelf);
        }
        finally { server.SetClockInHour(-1); }
    }

    [Fact]
    public void A_ticket_pack_that_reaches_the_next_VIP_level_in_the_contest_lobby_leaves_its_purchase_result_closable()
    {
        var server = GameFixture.Boot();
        LobbyTests.BuyPaid(server, "9.99");   // 99 VP: the pack's 9 open VIP 1 (at 100)
        VpObtainedMsg result = null;
        Assert.True(Host.RunUntil(() => (result = Object.FindObjectOfType<VpObtainedMsg>()) != null
                                        && result.m_OkBtn.GetComponent<UIButton>().isEnabled, 10f), "no purchase result");
        Assert.True(UICamera.Click(result.m_OkBtn));
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<VpObtainedMsg>() == null, 5f), "the lobby's purchase result stayed");
        Assert.True(UICamera.Click(JoinTheFirstRoom().m_JoinRoundOneBtn.gameObject));
        PKBuyTicketWindow store = null;
        Assert.True(Host.RunUntil(() => (store = Object.FindObjectOfType<PKBuyTicketWindow>()) != null && store.gameObject.activeInHierarchy, 10f), "the ticket store did not open");
        GameFixture.PaidPurchase(server, BuyCtrl.s_PKTicketProductList[0].m_sPayID, store.m_ProductUIAry[0].transform.Find("BuyButton").gameObject);
        Assert.True(Host.RunUntil(() => (result = Object.FindObjectOfType<VpObtainedMsg>()) != null && PlayerData.Instance.m_iVIPType == 1, 10f), "no VIP-up");
        Host.Step(2);
        // The contest lobby has no lobby host, message panel or top bar for the VIP-up message: the result's OK still turns on.
        Assert.True(Host.RunUntil(() => result.m_OkBtn.GetComponent<UIButton>().isEnabled, 15f), "the purchase result's OK stayed off");
        Assert.True(UICamera.Click(result.m_OkBtn));
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<VpObtainedMsg>() == null, 5f), "the purchase result stayed");
    }

    [Fact]
    public void A_room_joined_without_tickets_opens_the_ticket_store_whose_paid_pack_gives_its_tickets()
    {
        var server = GameFixture.Boot();
        var pay = JoinTheFirstRoom();
        Assert.Equal("0", pay.m_PlayerCureentTicketsNum.text);

        // Too few tickets: the store opens with the server's ticket packs instead.
        Assert.True(UICamera.Click(pay.m_JoinRoundOneBtn.gameObject));
        PKBuyTicketWindow store = null;
        Assert.True(Host.RunUntil(() => (store = Object.FindObjectOfType<PKBuyTicketWindow>()) != null && store.gameObject.activeInHierarchy
                                        && GameFixture.Answered("GET_PK_PRODUCT_LIST", 0), 10f), "the ticket store did not open; " + GameFixture.LastLines(10));
        Assert.Equal(0, GameFixture.CommandCount("PK_JOIN_ROUND"));
        Host.Step(2);
        // Each place shows a pack the server sells, and every place is one.
        Assert.Equal(BuyCtrl.s_PKTicketProductList.Select(p => p.m_dTotalPKTicket.ToString()),
                     store.GetComponentsInChildren<ProductUI>().Select(p => p.m_TicketCntLabel.text));
        var pack = store.m_ProductUIAry[0];

        // The pack bought and paid: the store closes and the lobby counts its tickets.
        GameFixture.PaidPurchase(server, BuyCtrl.s_PKTicketProductList[0].m_sPayID, pack.transform.Find("BuyButton").gameObject);
        Assert.True(Host.RunUntil(() => !store.gameObject.activeInHierarchy, 10f), "the store stayed open");
        Assert.Equal(pack.m_TicketCntLabel.text, BattleTourLobby.Instance.m_BattleTourPKTicketInfoCtrl.m_PKTicketNumLebel.text);
        // The purchase result closes on its OK (the contest lobby has no top bar to count the coins on).
        VpObtainedMsg result = null;
        Assert.True(Host.RunUntil(() => (result = Object.FindObjectOfType<VpObtainedMsg>()) != null
                                        && result.m_OkBtn.GetComponent<UIButton>().isEnabled, 10f), "no purchase result");
        Assert.True(UICamera.Click(result.m_OkBtn));
        Host.Run(1f);
        GameFixture.NoExceptionLogged();
    }
}
